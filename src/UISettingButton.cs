/*
 * A settings toggle whose off overlay is visible exactly when the setting is off.
 */
using UnityEngine;

public class UISettingButton : UIButton {

	public UnityEngine.UI.Image image_off;

	public void SetOnOff (bool isOn) {
		image_off.enabled = !isOn;
	}
}
