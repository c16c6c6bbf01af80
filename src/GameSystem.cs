using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Game system.
/// 
/// (總控制)
/// 負責 :
///   1.下載遊戲 Setting 內資訊
///   2.顏色背景的換色動畫
///   3.讀取 Save
///   4.遊戲暫停於背景時的處理
/// </summary>
public class GameSystem : SingletonMono<GameSystem> {

	// 因應不同螢幕大小 Canvas RectTransform, for building group.
	public RectTransform CanvasRectTransform;

	// 點一下獲得幣指示 RectTransform, for building group.
	public RectTransform CoinEarnGroupRectTransform;

	// The top cente.
	[SerializeField]
	private GameObject TopCenter;

	// The bottom left
	[SerializeField]
	private GameObject BottomLeft;

	// The bottom center.
	[SerializeField]
	private GameObject BottomCenter;

	// The bottom right.
	[SerializeField]
	private GameObject BottomRight;

	// The game object spawn box.
	[SerializeField]
	private GameObject GameObjectSpawnBox;

	// The popup shop script.
	[SerializeField]
	private PopupShop PopupShopScript;

	// The popup double money script.
	[SerializeField]
	private PopupDoubleMoney PopupDoubleMoneyScript;

	// The animator cross light.
	[SerializeField]
	private Animator AnimatorCrossLight;

	// The double money time.
	private int doublemoneytime = 0;
	/// <summary>
	/// Every write saves the value and refreshes the double-money popup, including each one-second
	/// tick. The slider is the fraction of 7200 s, so 3600 shows 0.5.
	/// </summary>
	public int DoubleMoneyTime {
		get {
			return doublemoneytime;
		}
		private set {
			this.doublemoneytime = value;
			PlayerSave.SetDoubleMoneyTime(this.doublemoneytime);
			PopupDoubleMoneyScript.SetTextRemainTime(GameSystem.TimeString(this.doublemoneytime));
			PopupDoubleMoneyScript.SetSliderTime(this.doublemoneytime / 7200f);
			PopupDoubleMoneyScript.CheckButtonState(this.doublemoneytime);
		}
	}

	// The free gift time.
	private int freegifttime = 0;
	/// <summary>
	/// Every write saves the value and refreshes the shop popup's text and button, including each
	/// one-second tick.
	/// </summary>
	public int FreeGiftTime {
		get {
			return freegifttime;
		}
		set {
			freegifttime = value;
			PlayerSave.SetFreeGiftBoxTime(1, freegifttime);
			PopupShopScript.SetTextTime(freegifttime);
			PopupShopScript.CheckButtonState(freegifttime);
		}
	}

	// The popup achievement script.
	[SerializeField]
	private PopupAchievement PopupAchievementScript;

	/// <summary>
	/// The save must load here, before any Start reads PlayerSave. During the tutorial the HUD
	/// groups and the spawn box stay hidden.
	/// </summary>
	private void Awake() {

		// 讀取 Save.
		PlayerSave.Load();

		// Attach all achievements.
		PopupAchievementScript.AttachAll();

		// 存取資料.
		SingletonMono<GameInfo>.Instance.Level = PlayerSave.GetLevel(1);
		SingletonMono<GameInfo>.Instance.Exp = PlayerSave.GetExp(1);
		SingletonMono<GameInfo>.Instance.Money = PlayerSave.GetMoney(1);
		SingletonMono<GameInfo>.Instance.MoneyEarn = PlayerSave.GetMoneyEarn(1);

		// 如果沒有做完教學.
		if(PlayerPrefsManager.IsFinishTutorial == false) {
			SingletonMono<PopupManager>.Instance.ShowPopupTutorial(1);
			TopCenter.SetActive(false);
			BottomLeft.SetActive(false);
			BottomCenter.SetActive(false);
			BottomRight.SetActive(false);
			GameObjectSpawnBox.SetActive(false);
		}
	}

	/// <summary>
	/// Runs after every Awake, so the save is already loaded. MathBackToEarn runs first and reads
	/// the double time saved at close, before the recover checks reduce it by the time away.
	/// </summary>
	private void Start() {
		// 最大遊戲幀數.
		Application.targetFrameRate = 60;

		// 算之前有賺的錢，然後秀視窗.
		MathBackToEarn();

		// 檢查雙倍相關.
		CheckRecoverDoubleMoney();
		CheckRecoverFreeGiftTime();

		// 背景音樂.
		SingletonMono<MusicManager>.Instance.PlayBGM(BGMName.Stage1, true);

	}

	/// <summary>
	/// Unity reports the Android back key as Escape. The first press closes any open pages, and
	/// only a press with nothing open asks to quit.
	/// </summary>
	private void Update() {

		// 按返回鍵.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(SingletonMono<PopupManager>.Instance.HasOtherPageShow() == true) {
				SingletonMono<PopupManager>.Instance.CloseAllPage();
			}
			else {
				SingletonMono<PopupManager>.Instance.ShowPopUpCloseApp();
			}
		}

		// 檢查冷卻時間.
		CheckDoubleMoneyNotActive();
	}

	private void OnApplicationQuit() {
	}

	// Set by the first pause; until then a resume call comes from the launch.
	private bool IsPaused = false;

	// 暫停時要保存資料進硬碟.
	private void OnApplicationPause(bool pause) {
		// Close time is recorded on every pause. If the tutorial is unfinished, the save and prefs
		// are wiped, so the next launch starts the tutorial again. Saving is skipped only when
		// that wipe happened and the tutorial is still unfinished.
		if(pause == true) {
			IsPaused = true;

			// [對齊] 初始化格子對齊狀態.
			SingletonMono<BuildingGroup>.Instance.DoSetPlaneState();

			// 記錄當下時間.
			PlayerSave.SetCloseTime(UnbiasedTime.Instance.Now());

			// 如果還沒做完教學就繼續做.
			if(PlayerPrefsManager.IsFinishTutorial == false) {
				PlayerSave.Delete();
				PlayerPrefsManager.DeleteAll();
				PlayerPrefsManager.IsDeleteAll = true;
			}
			if(PlayerPrefsManager.IsDeleteAll == false || PlayerPrefsManager.IsFinishTutorial == true) {
				// 保存 save.
				PlayerSave.Save();
			}
		}
		else if(IsPaused == true) {
			// Paused coroutines don't tick, so time away is applied once on resume. The call Unity
			// also makes at launch, with no pause before it, applies nothing: Start already has.
			StartCoroutine(WaitUnbiasedTime());
		}
	}

	/// <summary>
	/// Seconds without active double money. After 240 s the cross light starts, and it resets
	/// whenever double money is active.
	/// </summary>
	private float TimerCheckDouble = 0;
	private float CheckDoubleMax = 240f;
	private void CheckDoubleMoneyNotActive() {

		// 還沒做完教學關掉.
		if(PlayerPrefsManager.IsFinishTutorial == false) {
			TimerCheckDouble = 0;
			return;
		}

		// 檢查冷卻時間.
		if(DoubleMoneyTime <= 0) {
			TimerCheckDouble += Time.deltaTime;
			if(TimerCheckDouble >= CheckDoubleMax) {
				// Needs layer 0 to have a clip playing, because an empty clip-info array throws
				// here.
				if(AnimatorCrossLight.GetCurrentAnimatorClipInfo(0)[0].clip.name != "PlayCrossLight") {
					AnimatorCrossLight.Play("PlayCrossLight");
				}
			}
		}
		else {
			TimerCheckDouble = 0;
			if(AnimatorCrossLight.GetCurrentAnimatorClipInfo(0)[0].clip.name != "StopLight") {
				AnimatorCrossLight.Play("StopLight");
			}
		}
	}

	// 等待回真實時間.
	IEnumerator WaitUnbiasedTime() {
		// MathBackToEarn runs before MathDoubleMoneyTime so it reads the double time saved at
		// close, before this resume subtracts the time away.
		yield return new WaitForSeconds(0.1f);

		// 檢查之前有賺的錢，然後秀視窗.
		MathBackToEarn();

		// 檢查雙倍相關.
		MathDoubleMoneyTime();

		// 檢查雙倍相關.
		MathFreeGiftTime();
	}

	// 算之前有賺的錢，然後秀視窗.
	private void MathBackToEarn() {

		// 如果沒完成教學.
		if(PlayerPrefsManager.IsFinishTutorial == false) {
			return;
		}

		// 離開時間.
		TimeSpan pauseTime = UnbiasedTime.Instance.Now() - PlayerSave.GetCloseTime();

		// 差距秒數.
		int differenceTotalSecond = (int)pauseTime.TotalSeconds;

		// 離開不到一分鐘不算.
		if(differenceTotalSecond <= 60) {
			return;
		}

		// 算金錢.
		float money = 0;

		// 檢查雙倍時間.
		int doubletime = PlayerSave.GetDoubleMoneyTime();

		// 超過最大值.
		if(differenceTotalSecond > 7200) {
			differenceTotalSecond = 7200;
		}

		// 算金錢.
		if(differenceTotalSecond - doubletime > 0) {
			money = ((differenceTotalSecond - doubletime) * (PlayerSave.GetMoneyEarn(1) * 0.2f)) + (doubletime * (PlayerSave.GetMoneyEarn(1) * 0.4f));
		}
		// When double time covers the whole absence, every second earns the doubled rate.
		if(differenceTotalSecond - doubletime <= 0) {
			money = differenceTotalSecond * (PlayerSave.GetMoneyEarn(1) * 0.4f);
		}

		// Print Info.
		Debug.Log(string.Format("Time span total second:{0} Earn:{1}", differenceTotalSecond, money));

		// 沒賺到錢那就不用開.
		if(money <= 0) {
			return;
		}

		// 加錢.
		SingletonMono<GameInfo>.Instance.Money += money + (money * 0.2f * PlayerSave.GetPrestige(1));

		// 打開視窗.
		SingletonMono<PopupManager>.Instance.ShowPopupBackEarn(money);
	}

	/// <summary>
	/// Gets to unit string.
	/// </summary>
	/// <returns>The to unit string.</returns>
	/// <param name="readyToString">Ready to string.</param>
	public static string ToUnitString(float readyToString) {

		// Thousand.
		if(readyToString >= 1000 && readyToString < 1000000) {
			// Scales by powers of 1000 and keeps two decimals, so 1234567 becomes "1.23M". Values
			// below 1000, or outside these ranges, get no suffix.
			return Show3Number(Math.Round((readyToString / 1000), 2)) + "K";
		}

		// Million.
		if(readyToString >= 1000000 && readyToString < 1000000000) {
			return Show3Number(Math.Round((readyToString / 1000000), 2)) + "M";
		}

		// Billion.
		if(readyToString >= 1000000000 && readyToString < 1000000000000) {
			return Show3Number(Math.Round((readyToString / 1000000000), 2)) + "B";
		}

		// Trillion.
		if(readyToString >= 1000000000000 && readyToString < 1000000000000000) {
			return Show3Number(Math.Round((readyToString / 1000000000000), 2)) + "T";
		}

		// Quadrillion.
		if(readyToString >= 1000000000000000 && readyToString <= 1000000000000000000) {
			return Show3Number(Math.Round((readyToString / 1000000000000000), 2)) + "Q";
		}

		// Quintillion.
		if(readyToString >= 1000000000000000000 && readyToString <= 1e+21f) {
			return Show3Number(Math.Round((readyToString / 1000000000000000000), 2)) + "Qt";
		}

		return Show3Number(Math.Round(readyToString, 2)); // none
	}

	/// <summary>
	/// Shows the 3 number.
	/// </summary>
	/// <returns>The 3 number.</returns>
	/// <param name="number">Number.</param>
	private static string Show3Number(double number) {

		// 100 and above is floored with no decimals, so 123.9 shows "123".
		if(number >= 100) {
			return Math.Floor(number).ToString();
		}

		if(number >= 10 && number < 100) {
			number = Math.Round(number, 2);
			// The tiny addend forces a fractional part so the string has at least four characters.
			// 12.0 shows "12.0", while a bare "12" would make Substring throw.
			number = number + 9.999999717180685E-10;
			return number.ToString().Substring(0, 4);
		}

		// Same four-character cut: 5 shows "5.00" and 1.234 shows "1.23".
		number = number + 1.0000000116860974E-07;
		return number.ToString("0.0000000").Substring(0, 4);
	}

	/// <summary>
	/// Times the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="totalSecond">Total second.</param>
	public static string TimeString(int totalSecond) {

		// 3725 s gives "1:02:05". Minutes and seconds are padded to two digits, hours are not
		// padded or capped.
		int h = totalSecond / 3600;
		int m = (totalSecond - (h * 60 * 60)) / 60;
		int s = totalSecond - (h * 60 * 60) - (m * 60);

		string reM = (m < 10 ? "0" + m : m.ToString());
		string reS = (s < 10 ? "0" + s : s.ToString());

		return string.Format("{0}:{1}:{2}", h, reM, reS);
	}

	// 雙倍金錢.
	private void MathDoubleMoneyTime() {

		// 離開時間.
		TimeSpan pauseTime = UnbiasedTime.Instance.Now() - PlayerSave.GetCloseTime();

		// 差距秒數.
		int differenceTotalSecond = (int)pauseTime.TotalSeconds;

		// Math.
		DoubleMoneyTime = DoubleMoneyTime - differenceTotalSecond;
		// Clamped so time away longer than the remaining double never goes negative.
		if(DoubleMoneyTime <= 0) {
			DoubleMoneyTime = 0;
		}
	}

	// 檢查雙倍.
	private void CheckRecoverDoubleMoney() {
		// 離開時間.
		TimeSpan pauseTime = UnbiasedTime.Instance.Now() - PlayerSave.GetCloseTime();

		// 差距秒數.
		int differenceTotalSecond = (int)pauseTime.TotalSeconds;

		// 檢查雙倍相關.
		if(PlayerSave.GetDoubleMoneyTime() - differenceTotalSecond > 0) {
			// The countdown restarts only when time is left after the absence.
			DoubleMoneyTime = PlayerSave.GetDoubleMoneyTime() - differenceTotalSecond;
			StartCoroutine(RunDoubleMoneyTime());
		}
		else {
			DoubleMoneyTime = 0;
		}
	}

	// 開始雙倍金錢時間.
	public void StartDoubleMoney() {
		DoubleMoneyTime = 7200; // 2h
		StartCoroutine(RunDoubleMoneyTime());
	}

	/// <summary>
	/// Ticks once a second, and the setter saves and shows each new value.
	/// </summary>
	IEnumerator RunDoubleMoneyTime() {
		while(DoubleMoneyTime > 0) {
			yield return new WaitForSeconds(1f);
			DoubleMoneyTime = DoubleMoneyTime - 1;
		}
		DoubleMoneyTime = 0;
	}


	// 免費禮物.
	private void MathFreeGiftTime() {

		// 離開時間.
		TimeSpan pauseTime = UnbiasedTime.Instance.Now() - PlayerSave.GetCloseTime();

		// 差距秒數.
		int differenceTotalSecond = (int)pauseTime.TotalSeconds;

		// Math.
		FreeGiftTime = FreeGiftTime - differenceTotalSecond;
		if(FreeGiftTime <= 0) {
			FreeGiftTime = 0;
		}
	}

	// 檢查免費禮物.
	private void CheckRecoverFreeGiftTime() {
		// 離開時間.
		TimeSpan pauseTime = UnbiasedTime.Instance.Now() - PlayerSave.GetCloseTime();

		// 差距秒數.
		int differenceTotalSecond = (int)pauseTime.TotalSeconds;

		// 檢查雙倍相關.
		if(PlayerSave.GetFreeGiftBoxTime(1) - differenceTotalSecond > 0) {
			// While the gift counts down the shop exclamation is hidden. When it is ready, the
			// exclamation shows only from level 3 up.
			FreeGiftTime = PlayerSave.GetFreeGiftBoxTime(1) - differenceTotalSecond;
			SingletonMono<PageClick>.Instance.HideExclamationShop();
			StartCoroutine(RunFreeGiftTime());
		}
		else {
			FreeGiftTime = 0;

			// 秀圖示.
			if(PlayerSave.GetLevel(1) >= 3) {
				SingletonMono<PageClick>.Instance.ShowExclamationShop();
			}
		}
	}

	// 開始免費禮物.
	public void StartFreeGiftTime() {
		FreeGiftTime = 7200; // 2h
		SingletonMono<PageClick>.Instance.HideExclamationShop();
		StartCoroutine(RunFreeGiftTime());
	}

	IEnumerator RunFreeGiftTime() {
		while(FreeGiftTime > 0) {
			yield return new WaitForSeconds(1f);
			FreeGiftTime = FreeGiftTime - 1;
		}
		FreeGiftTime = 0;
		// At the end of the countdown the exclamation shows without the level check.
		SingletonMono<PageClick>.Instance.ShowExclamationShop();
	}
}
