/*
 * Sorts each ground tile's sprite by height so lower tiles draw in front, and shows or hides its
 * mask.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	[SerializeField]
	private Transform ThisTransform;
	[SerializeField]
	private SpriteRenderer GroundSpriteRenderer;
	[SerializeField]
	private Transform GroundMask;

	private void Start() {
		GroundSpriteRenderer.sortingOrder = -Mathf.RoundToInt(ThisTransform.position.y);
	}

	public void SetActiveMask(bool active) {
		// Hiding parks the mask 100000 units to the right instead of deactivating it.
		GroundMask.localPosition = (active == true ? Vector2.up * 0.37f : Vector2.right * 100000f);
	}

}
