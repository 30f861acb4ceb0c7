/*
 * Moves a bar vertically to match a percentage, mapped through positionRange into a track of
 * length height.
 */
using UnityEngine;
using DG.Tweening;

public class UIScrollBar : MonoBehaviour {

	public RectTransform rectTransform;
	public UnityEngine.UI.Image image;
	public float height;
	
	private Range positionRange;
	private Vector2 position;

	// -------------------
	
	void Start () {
		// The starting x is kept, and only y changes from here on.
		position = rectTransform.anchoredPosition;
		// The bounds are inset by half the bar's height at each end. For height 500 and a bar 100
		// tall, the range is 50 to 450.
		positionRange = new Range(rectTransform.sizeDelta.y / 2f, height - rectTransform.sizeDelta.y / 2f);
	}
	
	void Update () {
		
	}

	public void UpdateBar (float percentage) {
		position.y = positionRange.GetValue(percentage);
		rectTransform.anchoredPosition = position;
	}
}
