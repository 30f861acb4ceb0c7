/*
 * A pause button that tints its icon from the chapter. It shows instantly but hides with a 0.3 s
 * fade after an optional delay.
 */
using UnityEngine;
using DG.Tweening;

public class UIPauseButton : UIButton {
	
	public CanvasGroup canvasGroup;

	// --------------------------

	void Start () {
		
	}

	public override void SetColor (Chapter chapter) {
		image_icon.color = GameData.isColorBlind == false ? chapter.environmentColor : Constants.colorBlind_environmentColor;
	}

	public void Show () {
		// Kills a pending hide fade, which would otherwise pull alpha back down after it is set to
		// 1.
		canvasGroup.DOKill();
		canvasGroup.alpha = 1;
	}

	public void Hide (float delay = 0) {
		canvasGroup.DOKill();
		canvasGroup.DOFade(0, 0.3f).SetDelay(delay);
	}
}
