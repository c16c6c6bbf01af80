/*
 * Holds one Inspector-assigned reference per popup and forwards each show request to that popup's
 * own method. CloseAllPage and HasOtherPageShow walk these references to close pages or to ask
 * whether some page other than a given one is open. Two show methods do extra work. The
 * not-enough-land tip lowers the money canvas while it is open and restores it in a callback. The
 * new-land tip spawns confetti and, once its callback runs, may go on to the prestige question.
 * Each method dereferences its field without a null check, so every reference must be assigned in
 * the scene.
 */
using UnityEngine;

public class PopupManager : SingletonMono<PopupManager> {

	[SerializeField]
	GameObject ConfettiPrefab;

	[SerializeField]
	Canvas CanvasMoneyGroup;
	[SerializeField]
	PopupBackEarn PopupBackEarnScript;
	[SerializeField]
	PopupBackEarnDoubleTips PopupBackEarnDoubleTipsScript;
	[SerializeField]
	PopupShop PopupShopScript;
	[SerializeField]
	PopupDoubleMoney PopupDoubleMoneyScript;
	[SerializeField]
	PopupSlotBox PopupSlotBoxScript;
	[SerializeField]
	PopupAchievement PopupAchievementScript;
	[SerializeField]
	PopupTips PopupDoubleMoneyActiveScript;
	[SerializeField]
	PopupTips PopupNotEnoughLandScript;
	[SerializeField]
	PopupTips PopupNewLandScript;
	[SerializeField]
	PopupNewBuilding PopupNewBuildingScript;
	[SerializeField]
	PopupShopTips PopupShopTipsScript;
	[SerializeField]
	PopupOption PopupOptionScript;
	[SerializeField]
	PopupUpgradeBox PopupUpgradeBoxScript;
	[SerializeField]
	PopupPrestigeAsk PopupPrestigeAskScript;
	[SerializeField]
	PopupPrestigeFinish PopupPrestigeFinishScript;
	[SerializeField]
	PopupTutorial PopupTutorialScript;
	[SerializeField]
	PopupRateUs PopupRateUsScript;
	[SerializeField]
	PopupCloseApp PopupCloseAppScript;

    // Use this for initialization
    void Start () {
    
	}

	/// <summary>
	/// The tutorial popup is not in this list, so an open tutorial survives this call;
	/// ClosePopupTutorial closes it separately.
	/// </summary>
	public void CloseAllPage()
	{
		PopupBackEarnScript.ClosePage();
		PopupBackEarnDoubleTipsScript.ClosePage();
		PopupShopScript.ClosePage();
		PopupDoubleMoneyScript.ClosePage();
		PopupSlotBoxScript.ClosePage();
		PopupAchievementScript.ClosePage();
		PopupDoubleMoneyActiveScript.ClosePage();
		PopupNotEnoughLandScript.ClosePage();
		PopupNewLandScript.ClosePage();
		PopupNewBuildingScript.ClosePage();
		PopupShopTipsScript.ClosePage();
		PopupOptionScript.ClosePage();
		PopupUpgradeBoxScript.ClosePage();
		PopupPrestigeAskScript.ClosePage();
		PopupPrestigeFinishScript.ClosePage();
		PopupRateUsScript.ClosePage();
        PopupCloseAppScript.ClosePage();
	}

	public bool HasOtherPageShow(){
		// Passing null leaves no popup excluded, so any open page makes this true.
		return HasOtherPageShow(null);
	}
	/// <summary>
	/// Returns true at the first popup, the tutorial included, that reports IsShow and is not the
	/// given instance. A popup can pass itself to learn whether anything else is showing.
	/// </summary>
	public bool HasOtherPageShow(Popup popup)
	{
		if (PopupBackEarnScript.IsShow && PopupBackEarnScript != popup)
			return true;
		if (PopupBackEarnDoubleTipsScript.IsShow && PopupBackEarnDoubleTipsScript != popup)
			return true;
		if (PopupShopScript.IsShow && PopupShopScript != popup)
			return true;
		if (PopupDoubleMoneyScript.IsShow && PopupDoubleMoneyScript != popup)
			return true;
		if (PopupSlotBoxScript.IsShow && PopupSlotBoxScript != popup)
			return true;
		if (PopupAchievementScript.IsShow && PopupAchievementScript != popup)
			return true;
		if (PopupDoubleMoneyActiveScript.IsShow && PopupDoubleMoneyActiveScript != popup)
			return true;
		if (PopupNotEnoughLandScript.IsShow && PopupNotEnoughLandScript != popup)
			return true;
		if (PopupNewBuildingScript.IsShow && PopupNewBuildingScript != popup)
			return true;
		if (PopupShopTipsScript.IsShow && PopupShopTipsScript != popup)
			return true;
		if (PopupOptionScript.IsShow && PopupOptionScript != popup)
			return true;
		if (PopupNewLandScript.IsShow && PopupNewLandScript != popup)
			return true;
		if (PopupUpgradeBoxScript.IsShow && PopupUpgradeBoxScript != popup)
			return true;
		if (PopupPrestigeAskScript.IsShow && PopupPrestigeAskScript != popup)
			return true;
		if (PopupPrestigeFinishScript.IsShow && PopupPrestigeFinishScript != popup)
			return true;
		if (PopupTutorialScript.IsShow && PopupTutorialScript != popup)
			return true;
		if (PopupRateUsScript.IsShow && PopupRateUsScript != popup)
			return true;
		if (PopupCloseAppScript.IsShow && PopupCloseAppScript != popup)
			return true;
		return false;
	}

	public void ShowPopupBackEarn(float earn)
	{
		PopupBackEarnScript.ShowBackEarn (earn);
	}

	public void ShowPopupBackEarnDoubleTips(float afterDouble)
	{
		PopupBackEarnDoubleTipsScript.ShowBackEarnDoubleTips (afterDouble);
	}

	public void ShowPopupShop()
	{
		PopupShopScript.ShowShop ();
	}

	public void ShowPopupDoubleMoney()
	{
		PopupDoubleMoneyScript.ShowDoubleMoney ();
	}

	/// <summary>
	/// Box type, target parent and ready box are forwarded unchanged to the slot-box popup.
	/// </summary>
	public void ShowPopupSlotBox(BoxType boxType, Transform targetParent,GameObject readyBox)
	{
		PopupSlotBoxScript.ShowSlotBox (boxType, targetParent, readyBox);
	}

	public void ShowPopupAchievement()
	{
		PopupAchievementScript.ShowAchievement ();
	}

	public void ShowPopupDoubleMoneyActive()
	{
		// This tip is shown with no after-close callback, unlike the land tips below.
		PopupDoubleMoneyActiveScript.ShowTips (null);
	}


	public void ShowPopupNotEnoughLand()
	{
        // While this tip is open, the money canvas stops overriding sorting and sits on the "UI"
        // layer. The callback given to ShowTips turns the override back on and returns it to the
        // "Popup" layer.
        CanvasMoneyGroup.overrideSorting = false;
        CanvasMoneyGroup.sortingLayerName = "UI";
		PopupNotEnoughLandScript.ShowTips (new PopupTips.TipsAfterDo(()=>{
			CanvasMoneyGroup.overrideSorting = true;
            CanvasMoneyGroup.sortingLayerName = "Popup";
		}));
	}

	public void ShowPopupNewBuilding(int level)
	{
		PopupNewBuildingScript.ShowNewBuilding (level);
	}

	public void ShowPopupShopTips()
	{
		PopupShopTipsScript.ShowShopTips ();
	}

	public void ShowPopupOption()
	{
		PopupOptionScript.ShowOption ();
	}

	public void ShowPopupNewLand()
	{
		// The callback reads level and prestige when it runs, not when the tip opens.
		PopupNewLandScript.ShowTips (new PopupTips.TipsAfterDo (()=>{
            // The prestige question appears only when level equals prestige plus 25, for prestige
            // 0 through 8. For example, level 26 with prestige 1 asks, while level 26 with
            // prestige 0 does not. Each ask is followed by PageClick.Instance.GlobeState.
            if (PlayerSave.GetLevel(1) == 25 && PlayerSave.GetPrestige(1) == 0) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 26 && PlayerSave.GetPrestige(1) == 1) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 27 && PlayerSave.GetPrestige(1) == 2) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 28 && PlayerSave.GetPrestige(1) == 3) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 29 && PlayerSave.GetPrestige(1) == 4) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 30 && PlayerSave.GetPrestige(1) == 5) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 31 && PlayerSave.GetPrestige(1) == 6) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 32 && PlayerSave.GetPrestige(1) == 7) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            } else if (PlayerSave.GetLevel(1) == 33 && PlayerSave.GetPrestige(1) == 8) {
                SingletonMono<PopupManager>.Instance.ShowPopupPrestigeAsk();
                PageClick.Instance.GlobeState();
            }
        }));
        // Confetti is created immediately, not when the tip closes, and has no parent. Its scale
        // is 5 × camera size for the current level ÷ 11: a camera size of 11 gives scale 5, and 22
        // gives 10.
        Instantiate(ConfettiPrefab).transform.localScale = Vector3.one * 5.0f * ((PlaceManager.Instance.CameraSize(PlayerSave.GetLevel(1))) / 11.0f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Confetti);
	}

	public void ShowPopupUpgradeBox()
	{
		PopupUpgradeBoxScript.ShowUpgradeBox ();
	}

	public void ShowPopupPrestigeAsk()
	{
		PopupPrestigeAskScript.ShowPrestigeAsk ();
	}

	public void ShowPopupPrestigeFinish(bool showConfetti)
	{
		PopupPrestigeFinishScript.ShowPrestigeFinish (showConfetti);
	}

	public void ShowPopupTutorial(int step)
	{
		PopupTutorialScript.ShowTutorial (step);
	}

	public void ClosePopupTutorial()
	{
		// The tutorial closes through CloseThisPage rather than the ClosePage used in
		// CloseAllPage.
		PopupTutorialScript.CloseThisPage ();
	}

	public void ShowPopUpRateUs()
	{
		PopupRateUsScript.ShowRateUs ();
	}

    public void ShowPopUpCloseApp()
    {
        PopupCloseAppScript.ShowCloseApp();
    }

    static private PopupTips.TipsAfterDo ad;
}
