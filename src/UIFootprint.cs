/*
 * Shows one footprint image on a trail. Init places it under a parent and fades it in, Show and
 * Hide toggle it, and auto-hide footprints fade away shortly after they are shown.
 */
using UnityEngine;
using DG.Tweening;

public class UIFootprint : MonoBehaviour {

	public RectTransform rectTransform;
	public UnityEngine.UI.Image image;

	public bool isAutoHide;
	public bool isIgnore;

	public void Init (Vector2 position, float angle, Color color, RectTransform parent) {
		// Passing false keeps local values, so the anchored position and angle set next are
		// relative to the new parent.
		transform.SetParent(parent, false);
		rectTransform.anchoredPosition = position;
		transform.eulerAngles = new Vector3(0, 0, angle);

		image.color = color;
		image.DOFade(1, 0.5f);
	}

	public void Show () {
		// Ignored footprints stay in whatever state they already have.
		if (isIgnore) {
			return;
		}
		if (isAutoHide) {
			gameObject.SetActive(true);
			image.enabled = true;
			// The fade starts 0.4 s after Show and lasts 0.8 s, so the footprint is invisible 1.2
			// s after Show.
			image.DOFade(0, 0.8f).SetEase(Ease.Linear).SetDelay(0.4f);
		}
		else {
			gameObject.SetActive(true);
			image.enabled = true;
		}
	}
	public void Hide () {
		image.enabled = false;
		gameObject.SetActive(false);
	}

	public void SetColor (Color color) {
		image.color = color;
	}
}
