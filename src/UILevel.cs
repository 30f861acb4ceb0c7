/*
 * Shows one numbered level button. SetLevel labels it and wires its click, and UpdateLevel splits
 * two fill images by the saved result and applies the chapter's colors.
 */
using UnityEngine;
using UnityEngine.Events;

public class UILevel : MonoBehaviour {

	public UnityEngine.UI.Button button;
	public UnityEngine.UI.Text text_button;
	public UnityEngine.UI.Image image_upper;
	public UnityEngine.UI.Image image_lower;

	// ---------------------------

	void Start () {
		
	}

	public void SetLevel (int levelIndex, UnityAction<int> onClicked) {
		// Each call adds one more listener; none are removed here.
		button.onClick.AddListener (()=>{
			onClicked(levelIndex);
		});
		// Levels are shown 1-based.
		text_button.text = (levelIndex+1).ToString();
	}

	public void UpdateLevel (int chapterIndex, int levelIndex, Chapter chapter) {
		if (GameData.HasGameResult(LevelController.instance.GetChapter(chapterIndex).id, levelIndex)) {
			// The stored result is divided by 100, so 75 gives an upper fill of 0.75 and a lower
			// fill of 0.25. With no result, both fills stay as they were.
			float percentage = GameData.GetGameResult(LevelController.instance.GetChapter(chapterIndex).id, levelIndex) / 100f;
			image_upper.fillAmount = percentage;
			image_lower.fillAmount = 1f-percentage;
		}
		
		if (chapter != null) {
			button.image.color = chapter.environmentColor;
			text_button.color = chapter.bgColor;
		}
	}
}
