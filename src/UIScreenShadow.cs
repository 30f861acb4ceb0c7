/*
 * A thin wrapper that enables, disables and recolors a single image.
 */
using UnityEngine;

public class UIScreenShadow : MonoBehaviour {
	
	public UnityEngine.UI.Image image;

	// -------------------------

	void Start () {
		
	}

	void Update () {
		
	}

	public void SetActive (bool isSet) {
		image.enabled = isSet;
	}

	public void SetColor (Color color) {
		image.color = color;
	}
}
