/*
 * Shows the result of a prestige: medal, level and the gains as experience and money, with a title
 * and layout chosen by language. All values come from the saved prestige level at the time the
 * popup is shown. It can also spawn confetti and play a sound, and it closes on X.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupPrestigeFinish : Popup {

    [SerializeField]
    private GameObject ButtonX;

    [SerializeField]
    private Image ImageMedal;
    [SerializeField]
    private Sprite[] SpriteMedal;

    [SerializeField]
    private Text TextLevel;
    [SerializeField]
    private RectTransform RectTransformTextLevel;
    [SerializeField]
    private Text TextBuildingLevel;
    [SerializeField]
    private Text TextExp;
    [SerializeField]
    private Text TextMoney;

    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle;

    [SerializeField]
    private GameObject ConfettiPrefab;

    private int PrestigeLevel;

    void Start() {
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
    }

    /// <summary>
    /// When showConfetti is true, a new confetti object is instantiated on each call.
    /// </summary>
    public void ShowPrestigeFinish(bool showConfetti) {
        MoveInScreen();
        if (showConfetti) {
            Instantiate(ConfettiPrefab);
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Confetti);
        }

        // This reads the saved level, not a passed value, so it reflects SetPrestige once that has
        // stored the new level.
        PrestigeLevel = PlayerSave.GetPrestige(1);
        TextLevel.text = PrestigeLevel.ToString();
        // The medal index is prestige minus 1. Prestige 1 uses sprite 0, so this needs a prestige
        // of at least 1 and SpriteMedal must have at least as many entries as the prestige level.
        ImageMedal.sprite = SpriteMedal[PrestigeLevel - 1];

        // Uses the same formulas as the ask popup; prestige 3 shows 3, an experience value of 6
        // and a money value of 60.
        TextBuildingLevel.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200006), PrestigeLevel.ToString());
        TextExp.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200007), (PrestigeLevel * 2).ToString());
        TextMoney.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200008), (PrestigeLevel * 20).ToString());
        // Uses the same language table as PopupPrestigeAsk: the Chinese variants use their own
        // sprites and the level text position (107.6, 27.7), and all others use sprite 0 at
        // (152.9, 23.8).
        switch (PlayerPrefsManager.NowLanguage) {
            case "EN":
                ImageTitle.sprite = SpriteTitle[0];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 152.9f + Vector2.up * 23.8f;
                break;
            case "ZH_TW":
                ImageTitle.sprite = SpriteTitle[1];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 107.6f + Vector2.up * 27.7f;
                break;
            case "ZH_CH":
                ImageTitle.sprite = SpriteTitle[2];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 107.6f + Vector2.up * 27.7f;
                break;
            case "JA":
                ImageTitle.sprite = SpriteTitle[0];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 152.9f + Vector2.up * 23.8f;
                break;
            case "KO":
                ImageTitle.sprite = SpriteTitle[0];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 152.9f + Vector2.up * 23.8f;
                break;
            default:
                ImageTitle.sprite = SpriteTitle[0];
                RectTransformTextLevel.anchoredPosition = Vector2.right * 152.9f + Vector2.up * 23.8f;
                break;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonX)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
