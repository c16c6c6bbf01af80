/*
 * Has no controls of its own; ShowNewLand only slides the popup onto the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupNewLand : Popup {

	void Start () {

    }

    public void ShowNewLand() {
        MoveInScreen();
    }

}
