/*
 * Runs the box spawner: a countdown shown as seconds rounded up and as a fill image, a button
 * whose taps cut one second while any ground slot is empty, and a hint hand after five idle
 * seconds. Update drives the state object made in Start, which lowers SpawnTimer, calls CloneBox
 * to fill the first empty slot, and calls ShowFull when none remain. Awake sets Instance first
 * because those states reach this component through it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawn box.
/// </summary>
public class SpawnBox : MonoBehaviour {

	// 手指觸碰按鈕.
	[SerializeField]
	private GameObject ButtonSpawnBox;

	// 該預置.
	[SerializeField]
	private GameObject BuildingPrefab;

	// 倒數的時間文字 Text.
	[SerializeField]
	private Text TextSpawnTime;

	// 倒數的圖片 Image.
	[SerializeField]
	private Image ImageSpawnBox;

	// 倒數的圖片 Image.
	[SerializeField]
	private RectTransform ImageSpawnBoxRectTransform;

	// Timer RectTransform.
	[SerializeField]
	private RectTransform TimerRectTransform;

	// Full RectTransform.
	[SerializeField]
	private RectTransform FullRectTransform;

	// The tips hand rect transform.
	[SerializeField]
	private RectTransform TipsHandRectTransform;

	// 狀態.
	private SpawnBoxStateContent SpawnBoxStateContentScript;

	// 生成倒數時間.
	private float spawntimer = 10f;
	public float SpawnTimer {
		get {
			return spawntimer;
		}
		set {
			spawntimer = value;
			TextSpawnTime.text = Mathf.Ceil(spawntimer).ToString();
			// Fill runs from 0 at the full spawn time to 1 at zero; with a 10-second spawn time
			// and 7.5 left, fill is 0.25.
			ImageSpawnBox.fillAmount = (PlayerSave.GetSpawnBoxTime(1) - spawntimer) / PlayerSave.GetSpawnBoxTime(1);
		}
	}

	// 靜態引用自己，為了給 Event 開子方法用.
	public static SpawnBox Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	private static SpawnBox instance = null;

	private void Awake() {

		// 靜態引用.
		instance = this;

		// Starting at the full saved spawn time leaves the fill empty and the text showing that
		// time rounded up.
		SpawnTimer = PlayerSave.GetSpawnBoxTime(1);
	}

	private void Start() {

		EventTriggerListener.Get(ButtonSpawnBox).onDown += OnDownEvent;
		EventTriggerListener.Get(ButtonSpawnBox).onUp += OnUpEvent;

		// State.
		SpawnBoxStateContentScript = new SpawnBoxStateContent();
	}

	private void Update() {

		// State 統一執行入口.
		SpawnBoxStateContentScript.StateWork();

		// 無活動計時.
		MathNoTapTimer();
	}

	private float CheckNoTapTimer = 0;
	private void MathNoTapTimer() {

		// 未完成教學不理.
		if(PlayerPrefsManager.IsFinishTutorial == false) {
			return;
		}

		CheckNoTapTimer += Time.deltaTime;
		// The hand appears only after five seconds without a counted tap while the ground has
		// room; taps on a full ground do not reset this timer.
		if(CheckNoTapTimer >= 5f && IsFull == false) {
			TipsHandRectTransform.anchoredPosition = Vector2.right * 135f + Vector2.up * 120f;
		}
		else {
			TipsHandRectTransform.anchoredPosition = Vector2.right * 10000f;
		}
	}

	private void OnDownEvent(GameObject downObject) {
		if(downObject.Equals(ButtonSpawnBox) == true) {
			if(CheckGroundHasEmpty() == true) {

				// 紀錄 Tap
				PopupAchievement.AddTapBox();

				// 生成靈敏聲音.
				SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);

				// 主行為，讓自己生成一個.
				SpawnTimer -= 1f;

				// 手指位置復原.
				CheckNoTapTimer = 0f;

				// 增加觸碰反饋.
				ImageSpawnBoxRectTransform.localScale = Vector2.one * 0.9f;
			}
		}
	}

	private void OnUpEvent(GameObject upObject) {
		if(upObject.Equals(ButtonSpawnBox) == true) {
			ImageSpawnBoxRectTransform.localScale = Vector2.one;
		}
	}

	/// <summary>
	/// Checks the ground has empty.
	/// </summary>
	/// <returns><c>true</c>, if ground has empty was checked, <c>false</c> otherwise.</returns>
	public bool CheckGroundHasEmpty() {

		for(int i = 0; i < SingletonMono<BuildingGroup>.Instance.GroundList.Count; i++) {

			// 真的找到有空的格子就把位置還他.
			if(SingletonMono<BuildingGroup>.Instance.GroundList[i].childCount <= 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Clones the box.
	/// </summary>
	public void CloneBox() {

		for(int i = 0; i < SingletonMono<BuildingGroup>.Instance.GroundList.Count; i++) {

			if(SingletonMono<BuildingGroup>.Instance.GroundList[i].childCount <= 0) {

				BoxType newBoxType = BoxType.Common;
				int level = PlayerSave.GetNowMinBuildingLevel(1);

				// 如果等級超過 5 機率掉稀有物品.
				if(PlayerSave.GetNowMaxBuildingLevel(1) >= 5 && UnityEngine.Random.Range(0, 100) < 7) {
					newBoxType = BoxType.NormalGift;
					level = UnityEngine.Random.Range(1, 5);
				}

				GameObject newBox = Instantiate(BuildingPrefab);
				newBox.GetComponent<Box>().SetBox(newBoxType, level, SingletonMono<BuildingGroup>.Instance.GroundList[i]);
				// Only the first empty slot in GroundList order gets a box.
				break;
			}
		}
	}

	/// <summary>
	/// Shows the full.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void ShowFull(bool show) {
		// Parking at 10000 units off-screen swaps the countdown and the full marker without
		// deactivating either.
		TimerRectTransform.anchoredPosition = (show == true ? Vector2.right * 10000f : Vector2.up * 350f);
		FullRectTransform.anchoredPosition = (show == true ? Vector2.up * 185f : Vector2.right * 10000f);
		IsFull = show;
	}
	private bool IsFull = false;
}
