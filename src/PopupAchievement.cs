/*
 * Drives the achievement popup: eight rows, each with a trophy, a progress bar and a reward
 * button. A static SubjectAchievement holds the live counters. The static Add methods change a
 * counter and call Notify with a slot index, which runs the observer at that position. That
 * observer saves the value, unlocks tiers and calls back into SetAchievementElement. Each tier has
 * a saved state: 0 not reached, 1 reached and claimable, 2 claimed. CheckAward shows the lowest
 * unclaimed tier, and OnClick claims it and adds money. Start restores counters from the save and
 * refreshes every row. AttachAll must run before Start or any Add call, because Notify indexes
 * into the attached list.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAchievement : Popup
{
    [SerializeField]
    private GameObject ButtonClose;
    [SerializeField]
    private Sprite[] SpriteTrophy;
    [SerializeField]
    private Sprite[] SpriteButtonReward;
    [SerializeField]
    private Material MaterialTrophySingleColor;
    /// <summary>
    /// One entry per achievement slot. The loops elsewhere use a fixed count of 8 and treat entry i
    /// as slot i.
    /// </summary>
    [SerializeField]
    private AchievementElement[] AchievementElementArray = new AchievementElement[8];

    #region 成就系統相關變數
    //成就系統的Subject
    static SubjectAchievement SubjectAchievementScript = new SubjectAchievement();

    //成就元件的struct
    [System.Serializable]
    public struct AchievementElement
    {
        public RectTransform RectTransformTrophy;
        public Image ImageTrophy;
        public Slider SliderProgress;
        public Text TextProgress;
        public Text TextName;
        public Text TextInfo;
        public Text TextGet;
        /// <summary>
        /// Used for visibility and as the identity OnClick compares clicked objects against.
        /// </summary>
        public GameObject ButtonReward;
        public Image ImageButtonReward;
        public Button ButtonRewardScript;
    }
    #endregion

    #region 成就系統相關函式
    //把所有觀察者加入成就計數器
    public void AttachAll()
    {
        // Attach order is the Notify index: TapBox 0, ReachLevel 1, DiscoverBuildings 2,
        // BuyBuildings 3, OpenBoxes 4, FuseTimes 5, prestige 6, building level 7. Reordering these
        // lines sends every Add call to the wrong observer. The subject is static, so a second
        // AttachAll appends another eight, and Notify still reaches only the first eight.
        SubjectAchievementScript.Attach(new ObserverTapBox(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverReachLevel(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverDiscoverBuildings(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverBuyBuildings(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverOpenBoxes(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverFuseTimes(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverPrestigeTimes(SubjectAchievementScript, this));
        SubjectAchievementScript.Attach(new ObserverReachBuildingLevel(SubjectAchievementScript, this));
    }

    //起始，給監聽事件
    private void Start()
    {
        // Runs before the listeners are hooked up. Its Add calls go through Notify, so the
        // observers must already be attached.
        RecoverAchievemen();

        EventTriggerListener.Get(ButtonClose).onClick += OnClick;
        // Every reward button shares OnClick, which tells them apart by comparing the clicked
        // object.
        for (int i = 0; i < AchievementElementArray.Length; i++)
        {
            EventTriggerListener.Get(AchievementElementArray[i].ButtonReward).onClick += OnClick;
        }
    }

    //在成就經驗條檢查是否有成就沒領
    private void RecoverAchievemen()
    {
        // Shows the exclamation if any tier in any slot is claimable (state 1). The break only
        // ends the check for the current slot, and the loop moves on to the next slot.
        for (int i = 0; i < 8; i++)
        {
            if (PlayerSave.GetAcheivement(1, i).Get1 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                break;
            }
            if (PlayerSave.GetAcheivement(1, i).Get2 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                break;
            }
            if (PlayerSave.GetAcheivement(1, i).Get3 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                break;
            }
            if (PlayerSave.GetAcheivement(1, i).Get4 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                break;
            }
        }

        // Restores the live counters from saved Times so that later increments continue from the
        // stored values.
        SubjectAchievementScript.TapBox = PlayerSave.GetAcheivement(1, 0).Times;
        SubjectAchievementScript.ReachLevel = PlayerSave.GetAcheivement(1, 1).Times;
        SubjectAchievementScript.DiscoverBuildings = PlayerSave.GetAcheivement(1, 2).Times;
        SubjectAchievementScript.BuyBuildings = PlayerSave.GetAcheivement(1, 3).Times;
        SubjectAchievementScript.OpenBoxes = PlayerSave.GetAcheivement(1, 4).Times;
        SubjectAchievementScript.FuseTimes = PlayerSave.GetAcheivement(1, 5).Times;
        SubjectAchievementScript.PresigeTimes = PlayerSave.GetAcheivement(1, 6).Times;
        SubjectAchievementScript.ReachBuildingLevel = PlayerSave.GetAcheivement(1, 7).Times;

        //避免到達等級沒更新到
        if (SubjectAchievementScript.ReachLevel == 0)
        {
            // A saved level of 0 means the value was never recorded. Recomputing it from the saved
            // max level also saves it and unlocks any tiers it already meets.
            AddReachLevel();
        }
        //避免發現建築沒有更新到
        if (SubjectAchievementScript.DiscoverBuildings == 0)
        {
            // AddDiscoverBuildings increments the counter, so when the saved value is 0 this
            // records one discovered building.
            AddDiscoverBuildings();
        }
        //避免建築等級沒有更新到
        if (SubjectAchievementScript.ReachBuildingLevel == 0)
        {
            // Same repair for the building level, which is taken from the saved highest building
            // level.
            AddReachBuildingLevel();
        }
        // Prestige is always re-read from the save because it is an absolute value that can change
        // outside this popup.
        AddPrestigeTimes();

        // Redraws all eight rows from saved Times. The slots that no Add call touched above are
        // drawn only here.
        for (int i = 0; i < 8; i++)
        {
            SetAchievementElement(i, PlayerSave.GetAcheivement(1, i).Times);
        }
    }

    //顯示成就
    public void ShowAchievement()
    {
        MoveInScreen();
    }


    //監聽事件執行
    private void OnClick(GameObject gameObjectClick)
    {
        //關閉按鈕
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            // Re-checks on close, so the exclamation is hidden once nothing is left to claim.
            CheckIsGetAward();
            return;
        }

        //成就按鈕
        for (int i = 0; i < AchievementElementArray.Length; i++)
        {
            //領獎勵
            if (gameObjectClick.Equals(AchievementElementArray[i].ButtonReward))
            {
                // The else-if chain claims only the lowest claimable tier per click. If tiers 1
                // and 2 are both at state 1, the first click claims tier 1 and a second click
                // claims tier 2.
                if (PlayerSave.GetAcheivement(1, i).Get1 == 1)
                {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                    PlayerSave.SetAcheivementGet1(1, i, 2);
                    // Prestige adds 20% of the award per level. For example, an award of 100 at
                    // prestige 3 pays 100 + 100 × 0.2 × 3 = 160.
                    SingletonMono<GameInfo>.Instance.Money += Singleton<AchievementManager>.Instance.Award1(i + 1) + Singleton<AchievementManager>.Instance.Award1(i + 1) * 0.2f * PlayerSave.GetPrestige(1);
                }
                else if (PlayerSave.GetAcheivement(1, i).Get2 == 1)
                {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                    PlayerSave.SetAcheivementGet2(1, i, 2);
                    SingletonMono<GameInfo>.Instance.Money += Singleton<AchievementManager>.Instance.Award2(i + 1) + Singleton<AchievementManager>.Instance.Award2(i + 1) * 0.2f * PlayerSave.GetPrestige(1);
                }
                else if (PlayerSave.GetAcheivement(1, i).Get3 == 1)
                {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                    PlayerSave.SetAcheivementGet3(1, i, 2);
                    SingletonMono<GameInfo>.Instance.Money += Singleton<AchievementManager>.Instance.Award3(i + 1) + Singleton<AchievementManager>.Instance.Award3(i + 1) * 0.2f * PlayerSave.GetPrestige(1);
                }
                else if (PlayerSave.GetAcheivement(1, i).Get4 == 1)
                {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                    PlayerSave.SetAcheivementGet4(1, i, 2);
                    SingletonMono<GameInfo>.Instance.Money += Singleton<AchievementManager>.Instance.Award4(i + 1) + Singleton<AchievementManager>.Instance.Award4(i + 1) * 0.2f * PlayerSave.GetPrestige(1);
                }
                // Redraws the row so that it moves on to the next tier or hides the button.
                SetAchievementElement(i, PlayerSave.GetAcheivement(1, i).Times);
                return;
            }

        }
    }

    //檢查結束後時是否四個獎勵都領完了
    private void CheckIsGetAward()
    {
        // Unlike RecoverAchievemen, this returns on the first claimable tier found, and reaches
        // the hide call only when no slot has a state-1 tier.
        for (int i = 0; i < 8; i++)
        {
            if (PlayerSave.GetAcheivement(1, i).Get1 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                return;
            }
            if (PlayerSave.GetAcheivement(1, i).Get2 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                return;
            }
            if (PlayerSave.GetAcheivement(1, i).Get3 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                return;
            }
            if (PlayerSave.GetAcheivement(1, i).Get4 == 1)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
                return;
            }
        }
        // Reached only if all eight slots have no tier at state 1.
        SingletonMono<PageClick>.Instance.HideExclamationAchievement();
    }
    #endregion

    #region 成就系統加加加
    //新增成就：點擊影片
    public static void AddTapBox()
    {
        // Counter-style achievements add one per event. Notify(0) then saves the new total and
        // checks the thresholds.
        SubjectAchievementScript.TapBox++;
        SubjectAchievementScript.Notify(0);
    }
    //新增成就：到達等級
    public static void AddReachLevel()
    {
        // Level-style achievements overwrite the counter with an absolute value from the save
        // instead of incrementing.
        SubjectAchievementScript.ReachLevel = PlayerSave.GetMaxLevel(1);
        SubjectAchievementScript.Notify(1);
    }
    //新增成就：發現建築數量
    public static void AddDiscoverBuildings()
    {
        // Notify index 2 relies on the DiscoverBuildings observer being third in AttachAll.
        SubjectAchievementScript.DiscoverBuildings++;
        SubjectAchievementScript.Notify(2);
    }
    //新增成就：購買建築數量
    public static void AddBuyBuildings()
    {
        SubjectAchievementScript.BuyBuildings++;
        SubjectAchievementScript.Notify(3);
    }
    //新增成就：開啟寶箱數量
    public static void AddOpenBoxes()
    {
        SubjectAchievementScript.OpenBoxes++;
        SubjectAchievementScript.Notify(4);
    }
    //新增成就：融合次數
    public static void AddFuseTimes()
    {
        SubjectAchievementScript.FuseTimes++;
        SubjectAchievementScript.Notify(5);
    }
    //新增成就：飛升次數
    public static void AddPrestigeTimes()
    {
        // The field name is spelled PresigeTimes and is set to the saved prestige count.
        SubjectAchievementScript.PresigeTimes = PlayerSave.GetPrestige(1);
        SubjectAchievementScript.Notify(6);
    }
    //新增成就：到達某一個建築到達等級
    public static void AddReachBuildingLevel()
    {
        SubjectAchievementScript.ReachBuildingLevel = PlayerSave.GetReachMaxBuildingLevel(1);
        SubjectAchievementScript.Notify(7);
    }
    #endregion

    #region 成就UI設定
    //設定某一個成就的文字跟獎盃
    public void SetAchievementElement(int index, int now)
    {
        // CheckAward sets the slider's maxValue first. Unity's Slider clamps value to its range,
        // so assigning the value before raising the max would cut it off at the old max.
        CheckAward(index, now);
        AchievementElementArray[index].SliderProgress.value = now;
    }

    //切換成就文字介紹
    private void SwtichContent(int index, int now, int level)
    {
        // Sets only the progress text and slider max for a given tier number 1–4. Any other level
        // leaves the max at 0 and the text empty.
        int totalTimes = 0;
        string strProgress = string.Empty;
        switch (level)
        {
            case 1:
                totalTimes = Singleton<AchievementManager>.Instance.Times1(index + 1);
                strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times1(index + 1).ToString();
                break;
            case 2:
                totalTimes = Singleton<AchievementManager>.Instance.Times2(index + 1);
                strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times2(index + 1).ToString();
                break;

            case 3:
                totalTimes = Singleton<AchievementManager>.Instance.Times3(index + 1);
                strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times3(index + 1).ToString();
                break;

            case 4:
                totalTimes = Singleton<AchievementManager>.Instance.Times4(index + 1);
                strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times4(index + 1).ToString();
                break;

        }
        AchievementElementArray[index].SliderProgress.maxValue = totalTimes;
        AchievementElementArray[index].TextProgress.text = strProgress;
    }

    //切換成就狀態
    private void CheckAward(int index, int now)
    {
        //傳入的成就到的目標數值
        int totalTimes = 0;
        //目前進度文字
        string strProgress = string.Empty;

        // The blocks run from tier 4 down to tier 1, and each later match overwrites the earlier
        // one, so the lowest tier not yet claimed is shown. For example, with Get1=2, Get2=1,
        // Get3=0 and Get4=0, the tier-2 claimable view wins. A state-2 tier has no block from tier
        // 3 down, so it never overwrites.
        if (PlayerSave.GetAcheivement(1, index).Get4 == 0)
        {
            AwardShow(index, false);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award4(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[2];
            // Unreached top tiers sit at the base position. Reached or claimed tier-4 rows are
            // lifted 12.5 units.
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name4(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times4(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times4(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times4(index + 1).ToString();
        }
        if (PlayerSave.GetAcheivement(1, index).Get4 == 1)
        {
            AwardShow(index, true);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award4(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[3];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f + Vector2.up * 12.5f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name4(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times4(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times4(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times4(index + 1).ToString();
        }
        // Runs only when tier 4 is claimed. Because every lower tier must be claimed for the
        // reward to reach here, no later block overrides it, and the row ends with the button
        // hidden.
        if (PlayerSave.GetAcheivement(1, index).Get4 == 2)
        {
            AchievementElementArray[index].ButtonReward.SetActive(false);
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[3];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f + Vector2.up * 12.5f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name4(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times4(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times4(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times4(index + 1).ToString();
        }


        // Tier 3 has no state-2 block, so a claimed tier 3 keeps whatever the tier-4 blocks set.
        if (PlayerSave.GetAcheivement(1, index).Get3 == 0)
        {
            AwardShow(index, false);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award3(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[1];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name3(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times3(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times3(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times3(index + 1).ToString();
        }
        if (PlayerSave.GetAcheivement(1, index).Get3 == 1)
        {
            AwardShow(index, true);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award3(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[2];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name3(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times3(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times3(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times3(index + 1).ToString();
        }

        if (PlayerSave.GetAcheivement(1, index).Get2 == 0)
        {
            AwardShow(index, false);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award2(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[0];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name2(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times2(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times2(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times2(index + 1).ToString();
        }
        if (PlayerSave.GetAcheivement(1, index).Get2 == 1)
        {
            AwardShow(index, true);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award2(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[1];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name2(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times2(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times2(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times2(index + 1).ToString();
        }


        // A row still working toward tier 1 is the only case that gets MaterialTrophySingleColor.
        // Every other branch clears the material.
        if (PlayerSave.GetAcheivement(1, index).Get1 == 0)
        {
            AwardShow(index, false);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award1(index + 1));
            AchievementElementArray[index].ImageTrophy.material = MaterialTrophySingleColor;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[0];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name1(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times1(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times1(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times1(index + 1).ToString();
        }
        if (PlayerSave.GetAcheivement(1, index).Get1 == 1)
        {
            AwardShow(index, true);
            AchievementElementArray[index].ButtonReward.SetActive(true);
            AchievementElementArray[index].TextGet.text = GameSystem.ToUnitString(Singleton<AchievementManager>.Instance.Award1(index + 1));
            AchievementElementArray[index].ImageTrophy.material = null;
            AchievementElementArray[index].ImageTrophy.sprite = SpriteTrophy[0];
            AchievementElementArray[index].RectTransformTrophy.anchoredPosition = Vector2.right * -307f;
            AchievementElementArray[index].TextName.text = Singleton<AchievementManager>.Instance.Name1(index + 1);
            AchievementElementArray[index].TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(index + 1), Singleton<AchievementManager>.Instance.Times1(index + 1));
            totalTimes = Singleton<AchievementManager>.Instance.Times1(index + 1);
            strProgress = now.ToString() + "/" + Singleton<AchievementManager>.Instance.Times1(index + 1).ToString();
        }

        // The chosen trophy sprites can differ in size, so the image is resized to the final
        // sprite after all blocks have run.
        AchievementElementArray[index].ImageTrophy.SetNativeSize();
        AchievementElementArray[index].SliderProgress.maxValue = totalTimes;
        AchievementElementArray[index].TextProgress.text = strProgress;
    }

    //顯示或關閉獎勵按鈕的鍵敲
    private void AwardShow(int index, bool show)
    {
        // When shown, the button gets the active sprite and takes clicks. When hidden,
        // raycastTarget and the Button are turned off, so the reward image no longer receives
        // clicks.
        AchievementElementArray[index].ImageButtonReward.sprite = SpriteButtonReward[show ? 0 : 1];
        AchievementElementArray[index].ImageButtonReward.raycastTarget = show;
        AchievementElementArray[index].ButtonRewardScript.enabled = show;
    }
    #endregion

}
