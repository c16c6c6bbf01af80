using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads manager.
/// </summary>
public class AdsManager : SingletonMono<AdsManager> {

	[SerializeField]
	private bool IsTestMode;

	private void Awake() {
		DoInitialize();
	}

	private void Start() {
	}

	private void DoInitialize() {
		// Skipped when ads are unsupported or already initialized. Because ShowAds calls this
		// again, initialization is retried on each request.
		if(Advertisement.isSupported == true && Advertisement.isInitialized == false) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", IsTestMode);
		}
	}

	/// <summary>
	/// Shows the ads.
	/// </summary>
	/// <param name="showOptions">Show options.</param>
	public void ShowAds(ShowOptions showOptions) {
		DoInitialize();
		StartCoroutine(RunAds(showOptions));
	}

	/// <summary>
	/// Runs the ads.
	/// </summary>
	/// <returns>The ads.</returns>
	/// <param name="showOptions">Show options.</param>
	private IEnumerator RunAds(ShowOptions showOptions) {
		// Checks once per frame with no time limit, and the ad shows on the first frame IsReady is
		// true.
		while (!Advertisement.IsReady ()) {
			yield return null;
        }
		Advertisement.Show (showOptions);
	}
}
