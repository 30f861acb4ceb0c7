/*
 * Fades a CanvasGroup with DOTween and keeps its input flags in step with the fade: hiding turns
 * input off at once, and showing turns it back on only after the fade-in completes.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class UICanvasGroup : MonoBehaviour {
	
	public CanvasGroup canvasGroup;

	void Start() {
		
	}

	public void SetShow (bool isSet, float fadeTime = 0.3f) {
		if (isSet == false) {
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}
		
		// Killing the running tween first means a quick show-then-hide cannot let an earlier
		// completion callback switch input back on.
		canvasGroup.DOKill();
		canvasGroup.DOFade(isSet == false ? 0 : 1, fadeTime).OnComplete (delegate {
			if (isSet) {
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = true;
			}
		});
	}
}
