/*
 * Asks the player to rate the app. Sure marks the prompt as done and opens the app's store page;
 * Later only closes the popup, so the prompt can appear again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupRateUs : Popup {

    [SerializeField]
    private GameObject ButtonSure;
    [SerializeField]
    private GameObject ButtonLater;

    void Start() {
        EventTriggerListener.Get(ButtonSure).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonLater).onClick += OnClickEvent;
    }

    public void ShowRateUs() {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonSure)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The flag is set before the store opens; PopupNewBuilding checks it to stop showing
            // this prompt.
            PlayerPrefsManager.IsRateUs = true;
            Application.OpenURL("market://details?id=" + Application.identifier);
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonLater)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
