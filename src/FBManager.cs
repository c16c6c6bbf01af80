/*
 * Initializes the Facebook SDK on wake unless it is already initialized.
 */
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// FB manager.
/// </summary>
public class FBManager : MonoBehaviour {

	private void Awake() {
		if(FB.IsInitialized == false) {
			FB.Init();
		}
	}

	private void Start() {
	}
}
