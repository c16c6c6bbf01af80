/*
 * Asks the player whether to quit, then either closes the popup or runs a short shutdown sequence.
 * On Yes, a coroutine locks both buttons, records plane state and the close time, waits one
 * second, and then wipes or saves progress before quitting. Whether progress is kept depends on
 * whether the tutorial has been finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupCloseApp : Popup {

    [SerializeField]
    private GameObject ButtonYes;
    [SerializeField]
    private GameObject ButtonNo;

    [SerializeField]
    private Image ImageButtonYes;
    [SerializeField]
    private Image ImageButtonNo;

    [SerializeField]
    private Button ButtonYesScript;
    [SerializeField]
    private Button ButtonNoScript;

    void Start() {
        EventTriggerListener.Get(ButtonYes).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonNo).onClick += OnClickEvent;
    }

    public void ShowCloseApp() {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonYes)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            StartCoroutine(DelayQuit());
        }
        else if (gameObjectClick.Equals(ButtonNo)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

    private IEnumerator DelayQuit() {
        Debug.Log("Platform save");
        // Both the Button component and the image raycast are turned off, so neither button reacts
        // to input during the one-second wait.
        ButtonYesScript.enabled = false;
        ImageButtonYes.raycastTarget = false;
        ButtonNoScript.enabled = false;
        ImageButtonNo.raycastTarget = false;
        SingletonMono<BuildingGroup>.Instance.DoSetPlaneState();
        PlayerSave.SetCloseTime(UnbiasedTime.Instance.Now());
        yield return new WaitForSeconds(1f);
        // If the tutorial was never finished, all saved data is erased and IsDeleteAll is set, so
        // the save below is skipped.
        if (PlayerPrefsManager.IsFinishTutorial == false) {
            PlayerSave.Delete();
            PlayerPrefsManager.DeleteAll();
            PlayerPrefsManager.IsDeleteAll = true;
        }
        // Saves when no wipe has happened or the tutorial is finished; after the wipe above both
        // tests fail.
        if (PlayerPrefsManager.IsDeleteAll == false || PlayerPrefsManager.IsFinishTutorial) {
            PlayerSave.Save();
            Debug.Log("Platform save success");
        }
        Application.Quit();
    }

}
