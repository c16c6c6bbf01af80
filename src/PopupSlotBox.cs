/*
 * Runs the slot-machine popup that opens a gift box and awards a building. ShowSlotBox records the
 * box type, target parent and box object, picks a localized title, and starts a first spin that
 * rolls a level from the player's saved min and max building levels. After that spin the upgrade
 * button is offered once: a fully watched ad starts a second spin that adds 1 or 2 levels. Closing
 * the popup spawns the building at the rolled level, plays effects, grants experience and destroys
 * the box. SlotPlay and CanUpgrade carry state between the spin coroutine, the button handler and
 * the ad callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;


public class PopupSlotBox : Popup
{
    [SerializeField]
    Sprite[] SpriteTitleEN = new Sprite[2];

    [SerializeField]
    Sprite[] SpriteTitleZH_TW = new Sprite[2];

    [SerializeField]
    Sprite[] SpriteTitleZH_CH = new Sprite[2];

    [SerializeField]
    GameObject ButtonX;

    [SerializeField]
    GameObject ButtonUpgrade;

    [SerializeField]
    GameObject BuildingPrefab;

    [SerializeField]
    GameObject ParitcleOpenBox;

    [SerializeField]
    Image ImageTitle;

    [SerializeField]
    RectTransform ButtonXRectTransform;

    [SerializeField]
    RectTransform ButtonUpgradeRectTransform;

    [SerializeField]
    RectTransform AwardBuildingRectTransform;

    [SerializeField]
    RectTransform ImageMaskRectTransform;

    [SerializeField]
    Text TextBuildingName;

    [SerializeField]
    Text TextAsk;

    [SerializeField]
    Animator AnimatorImageMoving;

    [SerializeField]
    Image ImageBuilding;

    [SerializeField]
    Sprite[] SpriteBuilding;

    Transform TargetParent;

    /// <summary>
    /// Kept between spins so a second spin can add to the first result; always clamped to 0..39 by
    /// MathLevel.
    /// </summary>
    int Level = 0; //開箱後給的建築物等級

    BoxType RunBoxType;

    GameObject ReadyBox;

    /// <summary>
    /// True only before the first spin finishes. It selects the saved-level roll in MathLevel and
    /// decides whether CheckHaveUpgrade offers the upgrade button.
    /// </summary>
    bool CanUpgrade = false;

    /// <summary>
    /// Set while a spin is running; the close button ignores clicks until it clears.
    /// </summary>
    bool SlotPlay = false;

    void Start()
    {
        EventTriggerListener.Get(ButtonX).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonUpgrade).onClick += OnClickEvent;
    }

    /// <summary>
    /// 顯示   開寶箱拉霸 彈窗
    /// </summary>
    /// <param name="boxType"> 點擊的方塊類型    </param>
    /// <param name="targetParent"> 抽到的建築物存放位置   </param>
    /// <param name="readyBox"> 要銷毀的方塊  </param>
    public void ShowSlotBox(BoxType boxType, Transform targetParent, GameObject readyBox)
    {
        MoveInScreen();
        // Must be set before the title switch, because SetTitleSprite reads it to choose the
        // sprite index.
        RunBoxType = boxType;
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                {
                    SetTitleSprite(SpriteTitleEN);
                }
                break;
            case "ZH_TW":
                {
                    SetTitleSprite(SpriteTitleZH_TW);
                }
                break;
            case "ZH_CH":
                {
                    SetTitleSprite(SpriteTitleZH_CH);
                }
                break;
            case "JA":
                {
                    SetTitleSprite(SpriteTitleEN);
                }
                break;
            case "KO":
                {
                    SetTitleSprite(SpriteTitleEN);
                }
                break;
            default:
                {
                    SetTitleSprite(SpriteTitleEN);
                }
                break;
        }
        // Re-armed on every show, so each opened box gets one fresh roll and one upgrade offer.
        CanUpgrade = true;
        TargetParent = targetParent;
        ReadyBox = readyBox;
        StartCoroutine(PlaySlot()); //開始拉霸
    }

    // 選擇標題 sprite
    void SetTitleSprite(Sprite[] spriteTitle)
    {
        // Index 0 is used for NormalGift and 1 for BigGift. Any other box type leaves the previous
        // title sprite in place.
        switch (RunBoxType)
        {
            case BoxType.NormalGift:
                {
                    ImageTitle.sprite = spriteTitle[0];
                }
                break;
            case BoxType.BigGift:
                {
                    ImageTitle.sprite = spriteTitle[1];
                }
                break;
        }
    }

    // 點擊按鈕 事件
    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonX))
        {
            // The close button is ignored mid-spin, which keeps Level from being read before the
            // roll settles.
            if (!SlotPlay)
            {
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                CloseSlotBox();
            }
        }
        else if (gameObjectClick.Equals(ButtonUpgrade))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The upgrade spin is started from the ad callback, not here, so it depends on the ad
            // result.
            ShowOptions options = new ShowOptions { resultCallback = AdsResult };   // 廣告回撥
            SingletonMono<AdsManager>.Instance.ShowAds(options);
        }
    }

    // 廣告看完後回撥
    void AdsResult(ShowResult showResult)
    {
        switch (showResult)
        {
            // Only a finished ad re-spins. Because CanUpgrade is already false by then, MathLevel
            // takes the +1 or +2 branch.
            case ShowResult.Finished:
                {
                    StartCoroutine(PlaySlot());
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    // 運行 拉霸動畫
    IEnumerator PlaySlot()
    {
        // MathLevel runs at the start, so the result is fixed before the animation plays; the
        // 1.7-second wait is only for show.
        SlotPlay = true;
        MathLevel();
        SlotActive(true);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStart);
        yield return new WaitForSeconds(1.7f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStop);
        // Uses the clamped Level as an index, so SpriteBuilding needs entries for 0 through 39.
        ImageBuilding.sprite = SpriteBuilding[Level];
        SlotActive(false);
        // Passes the value as it was before this call clears it. The first spin shows the upgrade
        // button; a second spin hides it.
        CheckHaveUpgrade(CanUpgrade);
        SlotPlay = false;
    }

    // 計算最終建設等級
    void MathLevel()
    {
        // Both gift branches run only on the first spin. Each band of the saved max level picks a
        // random range relative to the saved min level. Unity's integer Random.Range excludes its
        // upper bound.
        if (RunBoxType == BoxType.NormalGift && CanUpgrade)
        {
            if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 10)
            {
                // For example, max 8 and min 5 give Random.Range(6, 8), so the level is 6 or 7.
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 1, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 3);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 10 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 14)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 2, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 4);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 14 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 18)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 3, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 5);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 18 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 22)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 4, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 7);

            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 22 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 26)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 5, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 10);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 26 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 30)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 6, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 12);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 30 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 34)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 7, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 14);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 34 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 41)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 8, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 16);
            }
        }
        else if (RunBoxType == BoxType.BigGift && CanUpgrade)
        {
            if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 10)
            {
                // Big gifts use the max level for the upper bound. For example, max 12 and min 5
                // fall in the next band and give Random.Range(8, 9), which is always 8.
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 2, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 3);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 10 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 14)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 3, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 3);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 14 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 18)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 5, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 4);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 18 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 22)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 7, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 5);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 22 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 26)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 9, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 5);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 26 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 30)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 11, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 6);
            }
            else if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 30 && PlayerSave.GetNowMaxBuildingLevel(Page.Private) < 41)
            {
                Level = Random.Range(PlayerSave.GetNowMinBuildingLevel(Page.Private) + 12, PlayerSave.GetNowMaxBuildingLevel(Page.Private) - 8);
            }
        }
        else
        {
            // Reached on the ad-granted spin, or on the first spin for other box types. It adds 1
            // or 2 to the current Level. A saved max of 41 or more matches no gift band and leaves
            // Level unchanged before clamping.
            Level += UnityEngine.Random.Range(1, 3);
        }
        // Clamping keeps Level a valid index for SpriteBuilding and the building name lookup.
        if(Level < 0)
        {
            Level = 0;
        }
        if(Level > 39)
        {
            Level = 39;
        }
    }

    // 改變   是否播放效果
    void SlotActive(bool isActive)
    {
        // While spinning, the prompt and the result widgets are hidden by moving them 2500 units
        // right and the spin mask is shown. When the spin stops, the positions swap back.
        TextAsk.text = isActive ? string.Empty : Singleton<LocaliztionManager>.Instance.LocaliztionText(1200002);
        TextBuildingName.text = isActive ? Singleton<LocaliztionManager>.Instance.LocaliztionText(1200020) : Singleton<BuildingManager>.Instance.Name(Level + 1);
        // x = 2500 is used as an off-screen parking spot for each element that should not be
        // visible.
        ButtonXRectTransform.anchoredPosition = isActive ? Vector2.right * 2500 : Vector2.right * 360 + Vector2.up * 615;
        ButtonUpgradeRectTransform.anchoredPosition = isActive ? Vector2.right * 2500 : Vector2.up * -480;
        AwardBuildingRectTransform.anchoredPosition = isActive ? Vector2.right * 2500 : Vector2.up * 200;
        ImageMaskRectTransform.anchoredPosition = isActive ? Vector2.zero : Vector2.right * 2500;
        AnimatorImageMoving.SetBool("Spin", isActive);
    }

    // 檢查 是否可以升級
    void CheckHaveUpgrade(bool canUpgrade)
    {
        TextAsk.text = canUpgrade? Singleton<LocaliztionManager>.Instance.LocaliztionText(1200002) : string.Empty;
        ButtonUpgradeRectTransform.anchoredPosition = canUpgrade ? Vector2.up * -480 : Vector2.right * 2500;
        // Cleared here so that every later spin in this popup is treated as the extra spin.
        CanUpgrade = false;
    }

    // 關閉這個彈窗
    void CloseSlotBox()
    {
        MoveOutScreen();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        // Building, particle and experience all use the final Level, including any ad-granted
        // bonus.
        GameObject tempBuilding = Instantiate(BuildingPrefab);
        tempBuilding.GetComponent<Building>().SetBuilding(Level, TargetParent);
        Instantiate(ParitcleOpenBox, tempBuilding.transform.position, Quaternion.Euler(-90, 0, 0));
        // Experience equals the level plus twice the prestige; for example, Level 8 with prestige
        // 3 grants 14.
        SingletonMono<GameInfo>.Instance.DoFlyExp(Level + 2 * PlayerSave.GetPrestige(Page.Private), tempBuilding.transform.position);
        // The clicked box is removed only after its building has been created in its place.
        Destroy(ReadyBox);
    }
}
