/*
 * Keeps a Text label translated. It subscribes in Awake, applies the translation for key in Start
 * and on every localization update, and scales the font from the size the label had at Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class UILocalizedLabel : MonoBehaviour {
	public Text label;
	public string key;

	private int fontSize;

	protected void Awake () {
		// Captured before any scaling, so repeated updates do not compound the multiplier.
		fontSize = label.fontSize;
		
		AddListener ();
	}

	void Start () {
		OnLocalizationUpdated ();
	}
	
	protected void OnDestroy () {
		RemoveListener ();
	}
	
	private void AddListener () {
		LocalizationController.onLocalizationUpdated += OnLocalizationUpdated;
	}
	
	private void RemoveListener () {
		LocalizationController.onLocalizationUpdated -= OnLocalizationUpdated;
	}
	
	protected void OnLocalizationUpdated () {
		string translation = LocalizationController.Translate (key);
		
		// Unity's overloaded bool check also skips a label whose object has been destroyed.
		if (label) {
			label.text = translation;
			label.fontSize = (int)(fontSize * LocalizationController.GetFontSizeMultiplier());
			label.resizeTextMaxSize = (int)(fontSize * LocalizationController.GetFontSizeMultiplier());
			label.font = LocalizationController.GetFont();
		}
	}
}
