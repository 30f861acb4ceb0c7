/*
 * Applies the same aspect-ratio interpolation as UIRatioPositioning to sizeDelta instead of
 * position.
 */
using UnityEngine;
using System.Collections;

public class UIRatioScaling : MonoBehaviour {

	public RectTransform rectTrans;
	public Vector2 baseRatio;
	public Vector2 targetRatio;
	public bool isBaseIPhone = true;

	private IEnumerator Start() {
		int random = Random.Range(1, 10);
		yield return random;

		float baseAspectRatio = 0;
		float targetAspectRatio = 0;
		if (isBaseIPhone) {
			baseAspectRatio = 1.77778f;
			targetAspectRatio = 1.33333f;
		}
		else {
			baseAspectRatio = 1.33333f;
			targetAspectRatio = 1.77778f;
		}

		// With baseRatio (100, 100), targetRatio (200, 100) and the iPhone base, an aspect of
		// 1.5555 gives a width of about 150.
		rectTrans.sizeDelta = ((targetRatio - baseRatio) / (targetAspectRatio - baseAspectRatio)) * (Helper.aspectRatio - baseAspectRatio) + baseRatio;
	}
}
