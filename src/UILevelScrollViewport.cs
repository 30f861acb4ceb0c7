/*
 * Receives pointer-up events on its object and only logs them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UILevelScrollViewport : MonoBehaviour, IPointerUpHandler {

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void OnPointerUp (PointerEventData eventData) {
		Debug.Log ("OnPointerUp");
	}
}
