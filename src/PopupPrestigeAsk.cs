/*
 * Asks whether to prestige and shows what the next prestige level grants. On Yes, it closes all
 * pages and runs a coroutine that fades the screen to opaque. While the screen is covered, it
 * resets level, experience, money and building purchases and raises the building level range. It
 * then refreshes the page indicators and the shop, opens the finish popup with confetti, and fades
 * back. PrestigeLevel is computed in ShowPrestigeAsk and used later by SetPrestige, so the popup
 * must be shown before Yes is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPrestigeAsk : Popup {

    [SerializeField]
    private GameObject ButtonX;
    [SerializeField]
    private GameObject ButtonNotNow;
    [SerializeField]
    private GameObject ButtonYes;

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
    private Image ImageFading;

    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle;

    [SerializeField]
    private PopupShop PopupShopScript;

    /// <summary>
    /// Holds the prestige level that will be reached, which is the stored one plus 1.
    /// </summary>
    private int PrestigeLevel;

    void Start() {
        EventTriggerListener.Get(ButtonNotNow).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonYes).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
    }

    public void ShowPrestigeAsk() {
        MoveInScreen();
        // For example, a stored prestige of 2 gives level 3; the texts then show 3, an experience
        // value of 6 (3 × 2) and a money value of 60 (3 × 20).
        PrestigeLevel = PlayerSave.GetPrestige(1) + 1;
        TextLevel.text = PrestigeLevel.ToString();

        TextBuildingLevel.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200006), PrestigeLevel.ToString());
        TextExp.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200007), (PrestigeLevel * 2).ToString());
        TextMoney.text = string.Format(Singleton<LocaliztionManager>.Instance.
            LocaliztionText(1200008), (PrestigeLevel * 20).ToString());
        // The Chinese variants get their own title sprites and move the level text to (107.6,
        // 27.7). Every other language uses sprite 0 and position (152.9, 23.8).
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
        if (gameObjectClick.Equals(ButtonYes)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            // All pages are closed before the reset runs, so none stays open across the prestige.
            SingletonMono<PopupManager>.Instance.CloseAllPage();
            StartCoroutine(RunPrestige());
        }
        else if(gameObjectClick.Equals(ButtonNotNow) || gameObjectClick.Equals(ButtonX)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

    private IEnumerator RunPrestige() {
        // The fading image blocks input for the whole second of the sequence and is released only
        // at the end.
        ImageFading.raycastTarget = true;
        ImageFading.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The reset runs only after the half-second fade-in, while the screen is fully covered.
        SetPrestige();
        SingletonMono<PageClick>.Instance.MedalState();
        SingletonMono<PageClick>.Instance.GlobeState();
        // Passing true makes the finish popup spawn confetti and play its sound.
        SingletonMono<PopupManager>.Instance.ShowPopupPrestigeFinish(true);
        ImageFading.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ImageFading.raycastTarget = false;
    }

    private void SetPrestige() {
        // Saves the new prestige first; the finish popup reads this value back to pick its medal
        // and texts.
        PlayerSave.SetPrestige(1, PrestigeLevel);
        SingletonMono<GameInfo>.Instance.Level = 1;
        SingletonMono<GameInfo>.Instance.Exp = 0;
        SingletonMono<GameInfo>.Instance.Money = 0f;
        SingletonMono<GameInfo>.Instance.MoneyEarn = 0f;
        // Resets the purchase counts that PopupShop shows through SetShpElementData.
        PlayerSave.SetBulildngBuyTimesZero(1);
        // The minimum building level rises by one. The maximum then reads the already updated
        // minimum, so a minimum of 1 becomes 2 and the maximum becomes 3.
        PlayerSave.SetNowMinBuildingLevel(1, PlayerSave.GetNowMinBuildingLevel(1) + 1);
        PlayerSave.SetNowMaxBuildingLevel(1, PlayerSave.GetNowMinBuildingLevel(1) + 1);
        SingletonMono<BuildingGroup>.Instance.Prestige();
        SingletonMono<PageClick>.Instance.ChangeShopState(false);
        SingletonMono<PageClick>.Instance.HideExclamationShop();
        // Refreshes the shop data and locks every shop element again.
        PopupShopScript.ReSetShopElement();
        PopupAchievement.AddPrestigeTimes();
    }

}
