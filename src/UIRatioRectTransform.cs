/*
 * Holds references to a RectTransform and its ratio positioning and scaling components, with no
 * behavior of its own.
 */
using UnityEngine;

public class UIRatioRectTransform : MonoBehaviour {

	public RectTransform rectTransform;

	public UIRatioPositioning positioning;
	public UIRatioScaling scaling;
	// ------------------------------

	void Start () {
		
	}


}
