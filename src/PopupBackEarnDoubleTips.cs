/*
 * Shows a popup with an amount that the caller passes in, formatted by GameSystem.ToUnitString,
 * and slides it away when the X button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupBackEarnDoubleTips : Popup {

    [SerializeField]
    private Text TextDouble;
    [SerializeField]
    private GameObject ButtonX;

    public void Start() {
        EventTriggerListener.Get(ButtonX).onClick += OnclickEvent;
    }

    public void ShowBackEarnDoubleTips(float afterDouble) {
        MoveInScreen();
        // The text is set after MoveInScreen starts, so the popup may begin moving before the new
        // amount appears.
        TextDouble.text = GameSystem.ToUnitString(afterDouble);
    }

    private void OnclickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonX)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
