/*
 * Runs an on-screen virtual stick. InitStick puts the base at a touch point and fades it in,
 * UpdateStick moves the knob relative to the base and limits it to radius, and stickDirection
 * turns the knob offset into a vector scaled by radius. SetHint instead loops a demo animation
 * starting from the resting positions recorded in Start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UIJoystick : MonoBehaviour {

	public RectTransform rectTrans;
	public RectTransform stickRectTrans;
	public UnityEngine.UI.Image image_background;
	public UnityEngine.UI.Image image_stick;
	public float radius;
	public bool isPressing;
	public CanvasGroup canvasGroup;
	public bool isLeft;

	private Vector2 initPos;
	private Vector2 stickInitPos;

	public Vector2 stickDirection {
		get {
			Vector2 v1 = stickRectTrans.anchoredPosition;
			// Vector2.Angle is unsigned (0–180). The cross product's z equals the knob's y, and
			// the two 360 flips keep the angle for y > 0 and mirror it for y < 0. For example, a
			// knob at (0, -50) gives 90°, which becomes 270°, giving the unit vector (0, -1).
			float targetAngle = Vector2.Angle(Vector2.right, stickRectTrans.anchoredPosition);
			
			if (Vector3.Cross(Vector2.right, v1).z > 0)
				targetAngle = 360 - targetAngle;
			
			targetAngle = 360 - targetAngle;
			Vector2 calVec2 = new Vector2(Mathf.Cos(targetAngle*Mathf.Deg2Rad), Mathf.Sin(targetAngle*Mathf.Deg2Rad));
			
			// With radius 100, a knob at (0, -50) gives (0, -0.5). A centred knob gives zero.
			return calVec2 * stickRectTrans.anchoredPosition.magnitude / radius;
		}
	}

	void Start () {
		// These resting positions are restored each time SetHint starts the demo.
		stickInitPos = stickRectTrans.anchoredPosition;
		initPos = rectTrans.anchoredPosition;
	}

	public void InitStick (Vector2 screenPos) {
		rectTrans.anchoredPosition = screenPos;
		stickRectTrans.anchoredPosition = Vector2.zero;

		SetVisible(true);
	}

	public void SetColor (Color color) {
		// Only RGB is replaced, keeping the current alpha, so tinting does not undo a fade.
		image_stick.color = new Color(color.r, color.g, color.b, image_stick.color.a);
		image_background.color = new Color(color.r, color.g, color.b, image_background.color.a);
	}

	public void UpdateStick (Vector2 pos) {
		// The knob offset is the touch position minus the base position, which assumes both are in
		// the same anchored space.
		stickRectTrans.anchoredPosition = pos - rectTrans.anchoredPosition;
		// Lerp clamps t to 0–1, and t = radius / distance, so offsets inside the radius are
		// unchanged. Longer ones are shortened to the radius: with radius 100, an offset of (200,
		// 0) gives t = 0.5 and becomes (100, 0). At zero offset, t is infinite and clamps to 1.
		stickRectTrans.anchoredPosition = Vector2.Lerp(Vector2.zero, stickRectTrans.anchoredPosition, GetStickPercentage());
	}

	public void ResetStick () {
		// The knob is not moved here; the next InitStick recentres it.
		isPressing = false;

		SetVisible(false);
	}
	
	public void UpdateBackground (float fillAmount) {
		image_background.fillAmount = fillAmount;
	}


	public void SetVisible (bool isSet) {
		// Killing the earlier fade stops it from fighting the new one.
		canvasGroup.DOKill();
		canvasGroup.DOFade(isSet == false ? 0 : 1, 0.3f);
	}
	
	public void SetHint (bool isSet, bool isTutorial = false) {
		if (isSet) {
			rectTrans.anchoredPosition = initPos;
			stickRectTrans.anchoredPosition = stickInitPos;

			// The coroutine is started by name so that StopCoroutine("HintRoutine") in the else
			// branch can stop it.
			StartCoroutine ("HintRoutine", isTutorial);
			image_background.DOFade(0f, 0f);
		}
		else {
			StopCoroutine ("HintRoutine");
			stickRectTrans.DOKill();
			// Leaving the hint restores the background to half alpha and fades the whole stick
			// out.
			image_background.DOFade(0.5f, 0.1f);
			SetVisible(false);
		}
	}

	private float GetStickPercentage () {
		return radius / stickRectTrans.anchoredPosition.magnitude;
	}

	private IEnumerator HintRoutine (bool isTutorial) {
		while (true) {

			stickRectTrans.anchoredPosition = stickInitPos;

			canvasGroup.DOFade(1, 1);
			yield return new WaitForSeconds(1);

			// Each 3 s cycle fades in, slides the knob half the base width (right when isLeft,
			// left otherwise) and fades out, then snaps back.
			stickRectTrans.DOAnchorPosX (isLeft == false ? -rectTrans.sizeDelta.x/2f : rectTrans.sizeDelta.x/2f, 1);
			yield return new WaitForSeconds(1);

			canvasGroup.DOFade(0, 1);
			yield return new WaitForSeconds(1);
		}
	}
}
