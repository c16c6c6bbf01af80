/// <summary>
/// Spawn box state.
/// </summary>
public class SpawnBoxStateContent {

	// 生成器狀態.
	private ISpawnBoxState SpawnBoxStateScript;

	/// <summary>
	/// Initializes a new instance of the <see cref="SpawnBoxStateContent"/> class.
	/// </summary>
	public SpawnBoxStateContent() {
		// 初始化生成器狀態.
		SpawnBoxStateScript = new SpawnBoxUpdateState(this);
	}

	/// <summary>
	/// Runs the current state.
	/// </summary>
	public void StateWork() {
		// States switch themselves through SetState, and the new state takes effect from the next
		// call.
		SpawnBoxStateScript.StateWork();
	}

	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name="spawnBoxState">Spawn box state.</param>
	public void SetState(ISpawnBoxState spawnBoxState) {
		// The new state's constructor has already done its work by the time it is stored here.
		SpawnBoxStateScript = spawnBoxState;
	}
}

/// <summary>
/// I spawn box state.
/// </summary>
public abstract class ISpawnBoxState {
	protected SpawnBoxStateContent SpawnBoxStateContentScript;
	public abstract void StateWork();
	public ISpawnBoxState(SpawnBoxStateContent spawnBoxStateContent) {
		SpawnBoxStateContentScript = spawnBoxStateContent;
	}
}

/// <summary>
/// Spawn box update state.
/// </summary>
public class SpawnBoxUpdateState : ISpawnBoxState {

	/// <summary>
	/// Entering this state hides the full notice.
	/// </summary>
	public SpawnBoxUpdateState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent) {
		SpawnBoxStateContentScript = spawnBoxStateContent;
		SpawnBox.Instance.ShowFull(false);
	}

	public override void StateWork() {

		// 時間流動.
		SpawnBox.Instance.SpawnTimer -= UnityEngine.Time.deltaTime;
		// Caps the timer at the current spawn time from the save.
		if(SpawnBox.Instance.SpawnTimer > PlayerSave.GetSpawnBoxTime(1)) {
			SpawnBox.Instance.SpawnTimer = PlayerSave.GetSpawnBoxTime(1);
		}

		// 執行時間到了.
		if(SpawnBox.Instance.SpawnTimer <= 0) {
			SpawnBox.Instance.SpawnTimer = 0;
			// After a spawn, the DoSpawn constructor resets the timer, so the second CheckGround
			// below does nothing that frame.
			CheckGround();
		}

		// 骰子有落點則會生成建築.
		CheckGround();

		// 檢查是不是滿了.
		if(SpawnBox.Instance.CheckGroundHasEmpty() == false) {
			// This can replace a DoSpawn state set this frame. The spawn has already happened in
			// its constructor.
			SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(SpawnBoxStateContentScript));
		}
	}

	private void CheckGround() {
		// 時間到檢查是否還有落點, 這裡會做一個備用檢查.
		if(SpawnBox.Instance.SpawnTimer <= 0) {
			if(SpawnBox.Instance.CheckGroundHasEmpty() == true) {
				SpawnBoxStateContentScript.SetState(new SpawnBoxDoSpawnState(SpawnBoxStateContentScript));
			}
			else {
				// For dubug, 有這檢查應該不會碰到此行程式碼.
				SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(SpawnBoxStateContentScript));
			}
		}
	}
}

/// <summary>
/// Spawn box do spawn state.
/// </summary>
public class SpawnBoxDoSpawnState : ISpawnBoxState {

	/// <summary>
	/// The spawn, the timer reset and hiding the notice happen on construction. StateWork only
	/// picks the next state on the following frame.
	/// </summary>
	public SpawnBoxDoSpawnState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent) {
		SpawnBoxStateContentScript = spawnBoxStateContent;
		SpawnBox.Instance.CloneBox();
		SpawnBox.Instance.SpawnTimer = PlayerSave.GetSpawnBoxTime(1);
		SpawnBox.Instance.ShowFull(false);
	}

	public override void StateWork() {
		if(SpawnBox.Instance.CheckGroundHasEmpty() == true) {
			SpawnBoxStateContentScript.SetState(new SpawnBoxUpdateState(SpawnBoxStateContentScript));
		}
		else {
			SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(SpawnBoxStateContentScript));
		}
	}
}

/// <summary>
/// Spawn box stop state.
/// </summary>
public class SpawnBoxStopState : ISpawnBoxState {

	/// <summary>
	/// Resets the timer and shows the full notice. The state stays until a tile empties.
	/// </summary>
	public SpawnBoxStopState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent) {
		SpawnBoxStateContentScript = spawnBoxStateContent;
		SpawnBox.Instance.SpawnTimer = PlayerSave.GetSpawnBoxTime(1);
		SpawnBox.Instance.ShowFull(true);
	}

	public override void StateWork() {
		if(SpawnBox.Instance.CheckGroundHasEmpty() == true) {
			SpawnBoxStateContentScript.SetState(new SpawnBoxUpdateState(SpawnBoxStateContentScript));
		}
	}
}
