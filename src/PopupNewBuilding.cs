/*
 * Announces a newly reached building level with its sprite, its name and a title image that
 * depends on the language. When OK is clicked, it may also queue follow-up popups: a tutorial
 * step, shop tips, or a rating prompt. Which ones appear depends on the level stored by
 * ShowNewBuilding and on saved flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupNewBuilding : Popup {

    [SerializeField]
    private GameObject ButtonOK;

    [SerializeField]
    private Sprite[] SpriteBuilding;
    [SerializeField]
    private Image ImageBuilding;
    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle;
    [SerializeField]
    private Text TextBuildingName;

    private int Level;

    void Start() {
        EventTriggerListener.Get(ButtonOK).onClick += OnClickEvent;
    }

    public void ShowNewBuilding(int level) {
        MoveInScreen();
        // The level is a 0-based index clamped to 0..Max-1; with Max 30, an input of 35 becomes 29
        // and -1 becomes 0.
        if (level < 0) {
            level = 0;
        }
        if (level > (Singleton<BuildingManager>.Instance.Max() - 1)) {
            level = (Singleton<BuildingManager>.Instance.Max() - 1);
        }
        ImageBuilding.sprite = SpriteBuilding[level];
        // Names are looked up by 1-based level, so index 4 shows the name for level 5.
        TextBuildingName.text = Singleton<BuildingManager>.Instance.Name(level + 1);
        Level = level;
        // Only ZH_TW and ZH_CH have their own title sprites; every other language, including
        // unknown ones, uses index 0.
        switch (PlayerPrefsManager.NowLanguage) {
            case "EN":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "ZH_TW":
                ImageTitle.sprite = SpriteTitle[1];
                break;
            case "ZH_CH":
                ImageTitle.sprite = SpriteTitle[2];
                break;
            case "JA":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "KO":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            default:
                ImageTitle.sprite = SpriteTitle[0];
                break;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonOK)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // While the tutorial is unfinished, clicking OK always opens tutorial step 5.
            if (PlayerPrefsManager.IsFinishTutorial == false) {
                SingletonMono<PopupManager>.Instance.ShowPopupTutorial(5);
            }
            // Shop tips appear only on reaching building level 5 before the first prestige.
            if ((Level + 1) == 5 && PlayerSave.GetPrestige(1) <= 0) {
                SingletonMono<PopupManager>.Instance.ShowPopupShopTips();
            }
            // The rating prompt appears at building levels 9, 13, 16 and 20, only if the player
            // has not rated and has never prestiged. Several of these popups can be opened in one
            // click, before this one moves out.
            if ((Level + 1) == 9 || (Level + 1) == 13 || (Level + 1) == 16 || (Level + 1) == 20) {
                if (PlayerPrefsManager.IsRateUs == false && PlayerSave.GetPrestige(1) <= 0) {
                    SingletonMono<PopupManager>.Instance.ShowPopUpRateUs();
                }
            }
            MoveOutScreen();
        }
    }

}
