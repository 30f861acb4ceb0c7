/*
 * Holds an ordered list of footprints and shows, hides or recolors them together.
 * ShowAllFootprintWithAnimation reveals them one at a time in list order on a coroutine. It
 * returns the Coroutine so a caller can yield on it, and it runs an optional callback, stored in a
 * field, after the last footprint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIFootprintGroup : MonoBehaviour {

	public List<UIFootprint> footprintList;

	public int numFootprint { get { return footprintList.Count; } }

	private Action onAnimatedFootprintShown;

	// -------------------------

	void Start () {
		
	}

	public UIFootprint GetFootprintAt (int index) {
		// There is no bounds check, so an index outside the list throws.
		return footprintList[index];
	}

	public void RemoveFootprintAt (int index) {
		// Every later footprint shifts down one index.
		footprintList.RemoveAt (index);
	}

	public void ShowAllFootprint () {
		foreach (UIFootprint footprint in footprintList) {
			footprint.Show();
		}
	}

	public Coroutine ShowAllFootprintWithAnimation (float time, Action onAnimatedFootprintShown = null) {
		// A new call overwrites any callback still pending from an earlier reveal.
		this.onAnimatedFootprintShown = onAnimatedFootprintShown;
		return StartCoroutine ("ShowAllFootprintWithAnimationRoutine", time);
	}
	
	public void HideAllFootprint () {
		foreach (UIFootprint footprint in footprintList) {
			footprint.Hide();
		}
	}

	public void SetColor (Color firstColor, Color secondColor) {
		// Colors are applied only when secondColor is Color.clear; any other second color leaves
		// the footprints unchanged.
		if (secondColor == Color.clear) {
			foreach (UIFootprint footprint in footprintList) {
				footprint.SetColor(firstColor);
			}
		}
	}

	// -----------------------

	private IEnumerator ShowAllFootprintWithAnimationRoutine (float time) {
		// Waits one frame before showing the first footprint.
		yield return null;

		foreach (UIFootprint footprint in footprintList) {
			footprint.Show();
			// The wait follows each footprint, so five footprints at 0.16 s take about 0.8 s
			// before the callback.
			yield return new WaitForSeconds (time);
		}

		if (onAnimatedFootprintShown != null) {
			onAnimatedFootprintShown();
			onAnimatedFootprintShown = null;
		}
	}
}
