/*
 * Drives one chapter card. SetChapter writes the card's number label, colors and localized name,
 * and wires its button to report the chapter index. SetPosition, SetAvailable and ShowFootprint
 * then move the card, grey it out or restore it, and reveal its footprint trail. The message text
 * is redrawn whenever LocalizationController raises its update event. An animated footprint reveal
 * keeps its callback in a field until the coroutine finishes, then clears it.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class UIChapter : MonoBehaviour {
	
	public RectTransform rectTransform;
	public RectTransform rectTransform_button;
	public Image bg;
	public Text text_chapter;
	public Text text_message;
	public Image imapge_chapter;
	public Button button;
	public UIFootprintGroup footprintGroup;

	public float scrollPosition_center;
	public float scrollPosition_finish;

	public Vector2 position { get { return rectTransform.anchoredPosition; } }
	private Color color_bg;

	private Action<int> onFootprintAnimatedShown;
	
	private int chapterIndex;
	private string chapterName;
	private int fontSize;

	// ----------------------------------------

	void Awake () {
		// The font size is read once, so each language change scales from the designed size
		// instead of compounding earlier multipliers.
		fontSize = text_message.fontSize;
	}
	
	void Start () {
		// This subscription is paired with the removal in OnDestroy, so the static event stops
		// calling the card once it is destroyed.
		LocalizationController.onLocalizationUpdated += UpdateMessage;
	}

	void OnDestroy() {
		LocalizationController.onLocalizationUpdated -= UpdateMessage;
	}
	
	public void InitChapter(UnityAction<int> onLevelClicked) {

	}

	public void SetActive(bool isSet) {
		bg.gameObject.SetActive(isSet);
		gameObject.SetActive(isSet);
	}
	
	public void SetChapter (int chapterIndex, Chapter chapter, UnityAction<int> onChapterClicked) {
		this.chapterIndex = chapterIndex;

		// The index is zero-based, so index 0 is labelled from 1.
		text_chapter.text = Helper.GetRomanNumber(chapterIndex + 1);

		// With a null chapter, the colors and the message keep whatever they showed before.
		if (chapter != null) {
			SetColor (chapter);

			chapterName = chapter.name;
			UpdateMessage();
		}

		// Clearing first stops repeated SetChapter calls from stacking handlers, which would fire
		// onChapterClicked several times per click.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener (()=>{
			onChapterClicked.Invoke(chapterIndex);
		});
	}

	public void SetPosition (Vector2 position, bool isAnimate) {
		if (isAnimate) {
			// The background is a separate object, so it is moved in step with the card, over the
			// same 0.35 s.
			bg.rectTransform.DOAnchorPos (position, 0.35f);
			rectTransform.DOAnchorPos (position, 0.35f);
		}
		else {
			bg.rectTransform.anchoredPosition = position;
			rectTransform.anchoredPosition = position;
		}
	}

	public void SetAvailable (bool isSet, bool isFade, bool isWithFootprint, Action onFinished = null) {
		button.interactable = isSet;
		if (text_message) {
			// With isFade false the tween has zero duration, so the target alpha is applied
			// immediately rather than faded.
			text_message.DOFade (isSet == false ? 0 : 1, isFade == false ? 0 : 1);
		}
		if (text_chapter) {
			text_chapter.DOFade (isSet == false ? 0 : 1, isFade == false ? 0 : 1);
		}
		if (imapge_chapter) {
			imapge_chapter.DOFade (isSet == false ? 0 : 1, isFade == false ? 0 : 1);
		}
		// Unavailable cards tint to the shared grey, and available ones return to color_bg, which
		// a SetColor call must have stored first. onFinished runs when this color tween completes,
		// after 1 s or right away.
		bg.DOColor (isSet == false ? GameConfig.instance.color_grey : color_bg, isFade == false ? 0 : 1).OnComplete (delegate {
			if (onFinished != null) {
				onFinished();
			}
		});
		if (isWithFootprint) {
			if (isSet) {
				footprintGroup.ShowAllFootprint();
			}
			else {
				footprintGroup.HideAllFootprint();
			}
		}
	}

	public void SetFootprintColor (Color firstColor, Color secondColor) {
		footprintGroup.SetColor (firstColor, secondColor);
	}

	public void ShowFootprint (bool isAnimated, Action<int> onFootprintAnimatedShown = null) {
		if (isAnimated) {
			// Only one pending callback is held, so a second animated call before the first
			// finishes replaces it.
			this.onFootprintAnimatedShown = onFootprintAnimatedShown;
			StartCoroutine ("ShowFootprintAnimated");
		}
		else {
			footprintGroup.ShowAllFootprint();
		}
	}

	public void SetColor (Chapter chapter) {
		// Colour-blind mode swaps the chapter colors for fixed constants. bg.color and color_bg
		// get the same value, so SetAvailable(true, …) later restores this exact color.
		bg.color = GameData.isColorBlind == false ? chapter.bgColor : Constants.colorBlind_bgColor;
		color_bg = GameData.isColorBlind == false ? chapter.bgColor : Constants.colorBlind_bgColor;
		text_chapter.color = GameData.isColorBlind == false ? chapter.environmentColor : Constants.colorBlind_environmentColor;
	}

	/// <summary>
	/// This overload only changes the color that SetAvailable restores; it leaves the current
	/// bg.color untouched.
	/// </summary>
	public void SetColor (Color bgColor) {
		color_bg = bgColor;
	}

	private void UpdateMessage () {
		// The lookup key is "Chapter" followed by the chapter name, for example "ChapterForest"
		// for a chapter named Forest.
		text_message.text = LocalizationController.Translate("Chapter" + chapterName);
		// The int cast truncates: a base size of 40 with a multiplier of 1.15 gives 46.
		text_message.fontSize = (int)(fontSize * LocalizationController.GetFontSizeMultiplier());
		text_message.resizeTextMaxSize = (int)(fontSize * LocalizationController.GetFontSizeMultiplier());
		text_message.font = LocalizationController.GetFont();
	}

	private IEnumerator ShowFootprintAnimated () {
		// Waits for the whole group, with 0.16 s between footprints, before reporting.
		yield return footprintGroup.ShowAllFootprintWithAnimation (0.16f, null);

		if (onFootprintAnimatedShown != null) {
			onFootprintAnimatedShown (chapterIndex);
			// The callback is cleared after use, so it fires once per animated reveal.
			onFootprintAnimatedShown = null;
		}
		yield return null;
	}
}
