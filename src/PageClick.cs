/*
 * Connects the seven HUD buttons to popups and keeps the HUD markers in step with the saved
 * progress. Start subscribes every button to one shared click handler. That handler drops the
 * click while another popup is open, or when the shop is clicked while locked; otherwise it plays
 * the button sound and opens the matching PopupManager popup. At Start, the shop lock, globe and
 * medal states are read from PlayerSave, and the public methods let other code refresh them later.
 * Every marker is shown or hidden by moving its RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD 按鈕: 商店、成就、雙倍金錢、設定、升級方塊、地球 (飛升)、獎章。
/// 標記與按鈕用移進畫面 / 移到 x 10000 顯示或隱藏。
/// </summary>
public class PageClick : SingletonMono<PageClick>
{
    [SerializeField] GameObject ButtonShop;
    [SerializeField] GameObject ButtonAchievement;
    [SerializeField] GameObject ButtonDoubleMoney;
    [SerializeField] GameObject ButtonOption;
    [SerializeField] GameObject ButtonUpgradeBox;
    [SerializeField] GameObject ButtonGlobe;
    [SerializeField] GameObject ButtonMedal;

    [SerializeField] RectTransform RectTransformExclamationShop;
    [SerializeField] RectTransform RectTransformExclamationAchievement;
    [SerializeField] RectTransform RectTransformShopLock;
    [SerializeField] RectTransform RectTransformGlobe;
    [SerializeField] RectTransform RectTransformMedal;
    [SerializeField] Image ImageMedal;
    [SerializeField] Sprite[] SpriteMedal;

    bool IsShopUnlock;

    void Start()
    {
        EventTriggerListener.Get(ButtonShop).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonAchievement).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonDoubleMoney).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonOption).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonUpgradeBox).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonGlobe).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonMedal).onClick += OnClickEvent;
        // The shop opens when GetNowMaxBuildingLevel(1) returns at least 5. With 4, the lock icon
        // stays shown and shop clicks are ignored.
        ChangeShopState(PlayerSave.GetNowMaxBuildingLevel(1) >= 5);
        GlobeState();
        MedalState();
    }

    void OnClickEvent(GameObject gameObjectClick)
    {
        PopupManager popupManager = SingletonMono<PopupManager>.Instance;
        // 有其他視窗開著或商店未解鎖時不理
        if (popupManager.HasOtherPageShow() || (gameObjectClick.Equals(ButtonShop) && !IsShopUnlock)) return;
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        // The clicked object is compared with Equals against each serialized button in turn. An
        // object matching none of them opens nothing, though the sound has already played.
        if (gameObjectClick.Equals(ButtonShop)) popupManager.ShowPopupShop();
        else if (gameObjectClick.Equals(ButtonAchievement)) popupManager.ShowPopupAchievement();
        else if (gameObjectClick.Equals(ButtonDoubleMoney)) popupManager.ShowPopupDoubleMoney();
        else if (gameObjectClick.Equals(ButtonOption)) popupManager.ShowPopupOption();
        else if (gameObjectClick.Equals(ButtonUpgradeBox)) popupManager.ShowPopupUpgradeBox();
        else if (gameObjectClick.Equals(ButtonGlobe)) popupManager.ShowPopupPrestigeAsk();
        else if (gameObjectClick.Equals(ButtonMedal)) popupManager.ShowPopupPrestigeFinish(false);
    }

    static void Show(RectTransform rectTransform, bool show)
    {
        // Hiding shifts the anchored position 10000 units to the right instead of deactivating the
        // object, so it stays active. Showing therefore needs the element's home position to be
        // the anchor origin.
        rectTransform.anchoredPosition = show ? Vector2.zero : Vector2.right * 10000f;
    }

    public void ShowExclamationShop() { Show(RectTransformExclamationShop, true); }

    public void HideExclamationShop() { Show(RectTransformExclamationShop, false); }

    public void ShowExclamationAchievement() { Show(RectTransformExclamationAchievement, true); }

    public void HideExclamationAchievement() { Show(RectTransformExclamationAchievement, false); }

    // 最大建築等級 5 以上才開放商店
    public void ChangeShopState(bool unlock)
    {
        IsShopUnlock = unlock;
        // The lock icon shows the opposite of the flag: it is visible while the shop is locked.
        Show(RectTransformShopLock, !unlock);
    }

    // 可以飛升時顯示地球
    public void GlobeState()
    {
        // The globe shows when the level reaches 25 plus the prestige and the prestige is below 9.
        // For example, prestige 2 needs level 27, and at prestige 9 the globe stays hidden at any
        // level.
        Show(RectTransformGlobe, PlayerSave.GetLevel(1) >= 25 + PlayerSave.GetPrestige(1) && PlayerSave.GetPrestige(1) < 9);
    }

    // 顯示目前飛升等級的獎章
    public void MedalState()
    {
        int prestige = PlayerSave.GetPrestige(1);
        // The sprite index is prestige minus one, so prestige 1 uses SpriteMedal[0]. At prestige 0
        // the sprite is left unchanged and the medal is moved off screen.
        if (prestige > 0) ImageMedal.sprite = SpriteMedal[prestige - 1];
        Show(RectTransformMedal, prestige > 0);
    }
}
