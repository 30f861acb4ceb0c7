/*
 * Renders one level tile. UpdateUI colors the tile by whether the level is reached and splits the
 * two result fills by the saved percentage. The position property reads and writes the
 * RectTransform's anchored position directly.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILevelBox : MonoBehaviour {

	public Action onScrollDropped;
	public RectTransform rectTransform;
	public Image image_bg;
	public Image image_resultLeft;
	public Image image_resultRight;
	public Text text_level;
	public float scrollPosition;

	public Vector2 position { get { return rectTransform.anchoredPosition; } set { rectTransform.anchoredPosition = value; } }
	
	// ------------------------
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void UpdateUI (Chapter chapter, int levelIndex) {
		// Levels up to and including the chapter's next level index are colored, and later ones
		// are grey. If the next index is 3, levels 0–3 are colored.
		if (levelIndex <= chapter.GetNextLevelIndex()) {
			image_bg.color = GameData.isColorBlind == false ? chapter.bgColor : Constants.colorBlind_bgColor;
			text_level.color = GameData.isColorBlind == false ? chapter.environmentColor : Constants.colorBlind_environmentColor;
		}
		else {
			image_bg.color = GameConfig.instance.color_grey;
			text_level.color = GameConfig.instance.color_grey;
		}
		
		// The result fill colors are set whether or not the level is reached.
		image_resultLeft.color = GameData.isColorBlind == false ? chapter.characterColorLeft : Constants.colorBlind_characterColorLeft;
		image_resultRight.color = GameData.isColorBlind == false ? chapter.characterColorRight : Constants.colorBlind_characterColorRight;

		if (GameData.HasGameResult(chapter.id, levelIndex)) {
			// A result of 40 gives a left fill of 0.4 and a right fill of 0.6. With no result,
			// both fills are 0 and nothing shows.
			float percentage = GameData.GetGameResult(chapter.id, levelIndex) / 100f;
			image_resultLeft.fillAmount = percentage;
			image_resultRight.fillAmount = 1f-percentage;
		}
		else {
			image_resultLeft.fillAmount = 0;
			image_resultRight.fillAmount = 0;
		}
	}
}
