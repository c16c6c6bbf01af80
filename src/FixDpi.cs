/*
 * On start, switches the logo and three canvas scalers to a tall-screen layout when the
 * height-to-width ratio, rounded to two places, equals 2.17.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixDpi : MonoBehaviour {

	[SerializeField]
	private CanvasScaler CanvasScaler1;
	[SerializeField]
	private CanvasScaler CanvasScaler2;
	[SerializeField]
	private CanvasScaler CanvasScaler3;

	[SerializeField]
	private RectTransform RectTransformLogo;

	// Use this for initialization
	void Start () {
		float proportion = (float)System.Math.Round((float)Screen.height / Screen.width, 2);

		// Example: a 1125 by 2436 screen gives about 2.165, which rounds to 2.17; a ratio rounding
		// to 2.16 keeps the default layout.
		if(proportion == 2.17f) {
			RectTransformLogo.localScale = Vector3.one * 0.5f;
			RectTransformLogo.anchoredPosition = Vector2.up * -40;
			CanvasScaler1.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
			CanvasScaler2.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
			CanvasScaler3.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
		}
	}
}
