/*
 * Flashes the image fully opaque white and fades it out, then disables it when the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class UIScreenshotCover : MonoBehaviour {

	public UnityEngine.UI.Image image;

	// ---------------------------

	public float Show (float fadeTime = 0.3f) {
		image.color = new Color(1, 1, 1, 1);
		image.enabled = true;
		image.DOKill();
		image.DOFade(0, fadeTime).OnComplete(delegate {
			image.enabled = false;
		});

		// Returns the fade time so callers can wait for the cover to clear.
		return fadeTime;
	}
}
