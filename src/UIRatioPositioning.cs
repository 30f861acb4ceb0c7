/*
 * Places a RectTransform by linear interpolation between two designed positions, according to the
 * screen aspect ratio. Reaching the base aspect gives basePostion, and reaching the target aspect
 * gives targetPosition.
 */
using UnityEngine;
using System.Collections;

public class UIRatioPositioning : MonoBehaviour {

	public RectTransform rectTrans;
	public Vector2 basePostion;
	public Vector2 targetPosition;

	[HideInInspector]
	public Vector2 finalPosition;
	public bool isBaseIPhone = true;

	private IEnumerator Start() {	
		int random = Random.Range(1, 10);
		// Yielding an int waits one frame whatever its value.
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

		// With base (0, 0), target (0, 100) and the iPhone base, an aspect of 1.5555 gives 100 /
		// -0.44445 × -0.22228 ≈ 50, so (0, 50). Aspects outside the range extrapolate.
		finalPosition = ((targetPosition - basePostion) / (targetAspectRatio - baseAspectRatio)) * (Helper.aspectRatio - baseAspectRatio) + basePostion;
		rectTrans.anchoredPosition = finalPosition;
	}

}
