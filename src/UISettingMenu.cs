/*
 * A settings panel that slides in and out and toggles GameData's music, sound-effect and
 * colour-blind flags. Start subscribes to GameData's change events, redraws the buttons and
 * deactivates the panel until Show is called. Each handler plays the menu click, performs its
 * action and reports an analytics event. Escape closes the panel while it is active.
 */
using UnityEngine;
using DG.Tweening;

public class UISettingMenu : MonoBehaviour {

	public RectTransform rectTransform;
	public UnityEngine.UI.Image image_bg;
	public UIButton[] buttons;
	public UISettingButton musicButton;
	public UISettingButton sfxButton;
	public UISettingButton colorblindButton;

	/// <summary>
	/// Button tints for normal and colour-blind mode, written as 0–255 channel values divided by
	/// 255.
	/// </summary>
	private readonly Color color_normal = new Color(102f/255f, 171f/255f, 140f/255f);
	private readonly Color color_colorblind = new Color(155f/255f, 155f/255f, 155f/255f);
	
	// ----------------------------
	
	void Start () {
		// The subscriptions stay in place after the panel deactivates itself, so button states
		// keep following setting changes while it is hidden.
		GameData.onColorBlindSettingUpdated += UpdateUI;
		GameData.onMusicSettingUpdated += UpdateUI;
		GameData.onSFXSettingUpdated += UpdateUI;
		UpdateUI();

		gameObject.SetActive (false);
	}

	void OnDestroy () {
		GameData.onColorBlindSettingUpdated -= UpdateUI;
		GameData.onMusicSettingUpdated -= UpdateUI;
		GameData.onSFXSettingUpdated -= UpdateUI;
	}
	
	void Update () {
		// Update runs only while the GameObject is active, so Escape only closes an open menu, and
		// it also plays the click sound.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnCloseButtonClicked();
		}
	}

	public void Show () {
		gameObject.SetActive (true);
		image_bg.enabled = true;
		image_bg.DOFade (0.5f, 0.3f);
		// The panel rests on screen at y = -540, and Hide moves it 1080 units up to y = 540.
		rectTransform.DOAnchorPosY (-540, 0.3f);

		AnalyticsController.ReportEvent ("Setting Menu", string.Empty, string.Empty, string.Empty);
	}

	public void Hide () {
		// Deactivation waits for the background fade to complete, so the slide-out can be seen.
		image_bg.DOFade (0f, 0.3f).OnComplete (delegate {
			image_bg.enabled = false;
			gameObject.SetActive (false);
		});
		rectTransform.DOAnchorPosY (-540+1080, 0.3f);
	}

	public void OnCloseButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		Hide ();
	}

	public void OnMusicButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		// No direct UpdateUI call is made here; the button icon depends on the subscription made
		// in Start.
		GameData.isBGM = !GameData.isBGM;
		
		AnalyticsController.ReportEvent ("Setting Menu", "Music");
	}

	public void OnSFXButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		GameData.isSFX = !GameData.isSFX;

		AnalyticsController.ReportEvent ("Setting Menu", "SFX");
	}

	public void OnColorBlindButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		GameData.isColorBlind = !GameData.isColorBlind;

		AnalyticsController.ReportEvent ("Setting Menu", "Color Blind");
	}

	public void OnRateButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);
		Application.OpenURL ("itms-apps://itunes.apple.com/app/idYOUR_APP_ID?action=write-review");
		
		AnalyticsController.ReportEvent ("Setting Menu", "Rate");
	}
	
	public void OnFacebookButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		Application.OpenURL ("https://www.facebook.com/examplegamestudio/");
		
		AnalyticsController.ReportEvent ("Setting Menu", "Facebook");
	}
	
	public void OnTwitterButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		Application.OpenURL ("https://twitter.com/ExampleGameStudio");
		
		AnalyticsController.ReportEvent ("Setting Menu", "Twitter");
	}
	
	public void OnCustomerSupportButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		// The subject carries the bundle version, so each support mail shows which build sent it.
		string subject = "[Support]Our Ways (" + GameConfig.instance.currentBuildInfo.bundleVersion + ")";
		Application.OpenURL("mailto:" + GameConfig.instance.suppoerMail + "?subject=" + WWW.EscapeURL(subject).Replace("+","%20"));
		
		AnalyticsController.ReportEvent ("Setting Menu", "Customer Support");
	}

	public void OnLanguageButtonClicked () {
		AudioController.instance.PlayMenuSFX (SFXType_Menu.Button);

		LocalizationController.NextLanguage();
		
		AnalyticsController.ReportEvent ("Setting Menu", "Language");
	}

	// -----------------------------
	
	private void UpdateUI () {
		musicButton.SetOnOff(GameData.isBGM);
		sfxButton.SetOnOff(GameData.isSFX);
		colorblindButton.SetOnOff(GameData.isColorBlind);
		
		// Every button in the array gets the mode's tint, with white as its second color.
		foreach (UIButton button in buttons) {
			button.SetColor(GameData.isColorBlind == false ? color_normal : color_colorblind, Color.white);
		}
	}
}
