/*
 * Manages the shop: a scrolling list of building elements plus a free gift box button with a
 * cooldown. On start it clones one element per building level from 2 to 34 and fills them from
 * saved purchase counts. It then unlocks one element per reached level from 5 upward, skipping 7,
 * 11 and 31. Other code drives the gift timer through SetTextTime and CheckButtonState, resets the
 * list on prestige, and reaches the popup through the static Instance set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupShop : Popup {

    [SerializeField]
    private GameObject ShopElement;
    [SerializeField]
    private RectTransform ScrollViewContent;
    [SerializeField]
    private RectTransform ImageExclamationShop;

    [SerializeField]
    private Button ButtonGiftScript;
    [SerializeField]
    private GameObject ButtonGift;
    [SerializeField]
    private Image ImageButtonGift;
    [SerializeField]
    private Sprite[] SpriteButtonGift;
    [SerializeField]
    private RectTransform RectTransformLock;
    [SerializeField]
    private Text TextTime;
    [SerializeField]
    private RectTransform RectTransformTextTime;
    [SerializeField]
    private RectTransform RectTransformLight;
    [SerializeField]
    private GameObject ButtonClose;

    [SerializeField]
    private GameObject BoxPrefab;
    [SerializeField]
    private Sprite[] SpriteBuilding;

    [SerializeField]
    private Canvas CanvasMoneyGroup;

    /// <summary>
    /// Element i stands for building level i + 2. Its position also matches the order of unlocks,
    /// counted from level 5 with the skipped levels left out.
    /// </summary>
    [SerializeField]
    private List<ShopElement> ShopElementList = new List<ShopElement>();
    /// <summary>
    /// Holds the next element that CheckLevelUnlcok will unlock; it only ever increases.
    /// </summary>
    private int UnlcokIndex;

    /// <summary>
    /// Assigned in Awake, so it is available to other scripts once this object has woken.
    /// </summary>
    private static PopupShop instance = null;
    public static PopupShop Instance {
        get { return instance; }
        set { instance = value; }
    }

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// The order matters: elements must exist before data is written to them, and they must have
    /// data before they are unlocked.
    /// </summary>
    void Start () {
        EventTriggerListener.Get(ButtonGift).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonClose).onClick += OnClickEvent;
        SpawnShopElement();
        SetShpElementData();
        CheckLevelUnlcok();
    }

    /// <summary>
    /// Makes 33 copies of the template, one for each of levels 2 through 34, then hides the
    /// template itself.
    /// </summary>
    private void SpawnShopElement() {
        GameObject ShopElementObject = null;
        for (int i = 2; i <= 34; ++i) {
            ShopElementObject = Instantiate(ShopElement);
            ShopElementObject.transform.SetParent(ScrollViewContent, false);
            ShopElementList.Add(ShopElementObject.GetComponent<ShopElement>());
        }
        ShopElement.SetActive(false);
    }

    private void SetShpElementData() {
        for (int i = 0; i < ShopElementList.Count; ++i) {
            // Element i shows level i + 2 with purchase count i and sprite i, so SpriteBuilding
            // needs at least as many sprites as there are elements.
            ShopElementList[i].SetShopElement(i + 2, PlayerSave.GetBuildingBuyTimes(1, i), SpriteBuilding[i]);
        }
    }

    /// <summary>
    /// With a maximum level of 12, levels 5, 6, 8, 9, 10 and 12 each unlock one element, so
    /// elements 0 through 5 become buyable. Levels below 5 unlock nothing, and levels above 40 are
    /// ignored.
    /// </summary>
    private void CheckLevelUnlcok() {
        if (PlayerSave.GetNowMaxBuildingLevel(1) < 5) {
            return;
        }
        for (int level = 5; level <= PlayerSave.GetNowMaxBuildingLevel(1); ++level) {
            if (level > 40) {
                break;
            }
            if (level == 7 || level == 11 || level == 31) {
                continue;
            }
            UnlockShopElement();
        }
    }

    private void UnlockShopElement() {
        ShopElementList[UnlcokIndex].SetShopState(ShopElementState.CanBuy);
        UnlcokIndex++;
    }

    /// <summary>
    /// Counts from element 0 on every call, so calling it again for the same level sets the same
    /// elements. Level 8, for example, unlocks elements 0 through 2 for levels 5, 6 and 8.
    /// </summary>
    public void UnlockShopElement(int level) {
        int index = 0;
        for (int i = 5; i <= level && i <= 40; ++i) {
            if (i == 7 || i == 11 || i == 31) {
                continue;
            }
            ShopElementList[index].SetShopState(ShopElementState.CanBuy);
            index++;
        }
    }

    /// <summary>
    /// Reloads purchase counts and then locks every element, whatever its state was before.
    /// </summary>
    public void ReSetShopElement() {
        SetShpElementData();
        for (int i = 0; i < ShopElementList.Count; ++i) {
            ShopElementList[i].SetShopState(ShopElementState.Lock);
        }
    }
	
    public void SetTextTime(int time) {
        // A positive time shows a countdown; zero or below shows a fixed localized text.
        TextTime.text = (time > 0 ? GameSystem.TimeString(time) : Singleton<LocaliztionManager>.Instance.LocaliztionText(1000014));
    }

    public void CheckButtonState(int time) {
        // While the cooldown runs, the button uses sprite 1, ignores input and has its glow moved
        // off screen. When the cooldown is over, it uses sprite 0, accepts input and shows the
        // glow at (140, 760).
        ImageButtonGift.sprite = SpriteButtonGift[(time > 0 ? 1 : 0)];
        ImageButtonGift.raycastTarget = (time > 0 ? false : true);
        ButtonGiftScript.enabled = (time > 0 ? false : true);
        RectTransformLight.anchoredPosition = (time > 0 ? (Vector2.right * 10000f) : (Vector2.right * 140f + Vector2.up * 760f));
    }

    public void ShowShop() {
        MoveInScreen();

        // The gift box needs player level 3. The shop's exclamation mark is hidden while a
        // cooldown is pending or the player is below that level.
        CheckPlayerLevel((PlayerSave.GetLevel(1) >= 3 ? true : false));
        if (PlayerSave.GetFreeGiftBoxTime(1) != 0 || PlayerSave.GetLevel(1) < 3) {
            SingletonMono<PageClick>.Instance.HideExclamationShop();
        }

        // Raises the money display above the popup while the shop is open; ButtonClose lowers it
        // again.
        ChangeCanvasMoneyGroup(true);
    }

    /// <summary>
    /// Returns at once while a cooldown runs, so the display set by CheckButtonState stays as it
    /// is. Otherwise, too low a level shows the lock and a disabled button, while enough level
    /// shows the time text, the glow and an active button.
    /// </summary>
    private void CheckPlayerLevel(bool isLevelEnough) {
        // 如果免費盒子State不為領取中則執行
        if (PlayerSave.GetFreeGiftBoxTime(1) > 0) {
            return;
        }
        RectTransformLock.anchoredPosition = isLevelEnough ? (Vector2.right * 10000f) : Vector2.up * 5f;
        RectTransformTextTime.anchoredPosition = isLevelEnough ? Vector2.zero : (Vector2.right * 10000f);
        RectTransformLight.anchoredPosition = isLevelEnough ? (Vector2.right * 140f + Vector2.up * 760f) : (Vector2.right * 10000f);
        ImageButtonGift.sprite = SpriteButtonGift[(isLevelEnough ? 0 : 1)];
        ImageButtonGift.raycastTarget = isLevelEnough; 
        ButtonGiftScript.enabled = isLevelEnough;
    }

    public void UnLockBuildingBuy(int level) {
        // Levels where (level - 6) is a multiple of 4, such as 6, 10 and 14, leave the exclamation
        // mark where it is. Other levels move it on screen to (-113, 72).
        if ((level - 6) % 4 == 0) {
            return;
        }
        ImageExclamationShop.anchoredPosition = Vector2.right * -113f + Vector2.up * 72f;
    }

    private void OnClickEvent(GameObject gameObjectClick) {
        // The gift can be claimed only when the cooldown has run out. A box is placed only if some
        // ground is empty; otherwise the not-enough-land popup is shown.
        if (gameObjectClick.Equals(ButtonGift) && PlayerSave.GetFreeGiftBoxTime(1) <= 0) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            if (SpawnBox.Instance.CheckGroundHasEmpty()) {
                if (SpawnBox.Instance.CheckGroundHasEmpty()) {
                    CloneBox();
                    // The cooldown starts only after the box has been placed.
                    SingletonMono<GameSystem>.Instance.StartFreeGiftTime();
                }
                else {
                    SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
                }
            }
            else {
                SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
            }
        }
        else if(gameObjectClick.Equals(ButtonClose)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            ChangeCanvasMoneyGroup(false);
            MoveOutScreen();
        }
    }

    /// <summary>
    /// Switching the money group's sorting layer between Popup and UI decides whether it draws
    /// above or below the popups.
    /// </summary>
    private void ChangeCanvasMoneyGroup(bool isOverride) {
        CanvasMoneyGroup.overrideSorting = isOverride;
        CanvasMoneyGroup.sortingLayerName = isOverride ? "Popup" : "UI";
    }

    private void CloneBox() {
        // Places a single big gift box on the first ground slot that has no children. If every
        // slot is occupied, nothing is created.
        for (int i = 0; i < SingletonMono<BuildingGroup>.Instance.GroundList.Count; ++i) {
            if (SingletonMono<BuildingGroup>.Instance.GroundList[i].childCount <= 0) {
                GameObject instantiatBox = Instantiate(BoxPrefab);
                instantiatBox.GetComponent<Box>().SetBox(BoxType.BigGift, SingletonMono<BuildingGroup>.Instance.GroundList[i]);
                break;
            }
        }
    }

}
