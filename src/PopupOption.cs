/*
 * Settings popup that toggles music and sound mute, restores purchases and closes. On start and
 * after each toggle, each toggle's icon is set from the matching mute flag in PlayerPrefsManager.
 * The toggles use pointer-down events, while close and restore use clicks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupOption : Popup {

    [SerializeField]
    private GameObject ButtonMusic;
    [SerializeField]
    private Image ImageMusic;
    [SerializeField]
    private Sprite[] SpriteMusic;

    [SerializeField]
    private GameObject ButtonSound;
    [SerializeField]
    private Image ImageSound;
    [SerializeField]
    private Sprite[] SpriteSound;

    [SerializeField]
    private GameObject ButtonRestore;

    [SerializeField]
    private GameObject ButtonX;

    void Start() {
        // Music and sound react on pointer down rather than on a full click.
        EventTriggerListener.Get(ButtonMusic).onDown += OnDownEvent;
        EventTriggerListener.Get(ButtonSound).onDown += OnDownEvent;
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonRestore).onClick += OnClickEvent;

        // Sprite index 1 is the muted icon and 0 the unmuted one, so each sprite array needs two
        // entries.
        ImageMusic.sprite = SpriteMusic[PlayerPrefsManager.IsMusicMute ? 1 : 0];
        ImageSound.sprite = SpriteSound[PlayerPrefsManager.IsSoundMute ? 1 : 0];
    }

    public void ShowOption() {
        MoveInScreen();
    }

    private void OnDownEvent(GameObject gameObjectDown) {
        if (gameObjectDown.Equals(ButtonMusic)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The opposite of the current flag is passed, which flips the mute state. The icon is
            // then read back from the flag after the call, so it shows whatever the flag holds at
            // that point.
            SingletonMono<MusicManager>.Instance.SetBGMMute(PlayerPrefsManager.IsMusicMute ? false : true);
            ImageMusic.sprite = SpriteMusic[PlayerPrefsManager.IsMusicMute ? 1 : 0];
        }
        else if (gameObjectDown.Equals(ButtonSound)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Sound uses the same flip-and-read-back pattern as music, with its own flag and
            // sprites.
            SingletonMono<MusicManager>.Instance.SetSoundMute(PlayerPrefsManager.IsSoundMute ? false : true);
            ImageSound.sprite = SpriteSound[PlayerPrefsManager.IsSoundMute ? 1 : 0];
        }
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonX)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonRestore)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Restoring is handed entirely to the purchaser singleton; the popup stays open.
            SingletonMono<GameIAP.Purchaser>.Instance.RestorePurchases();
        }
    }

}
