using UnityEngine;
using UnityEngine.UI;

public class UIEditorSubMenu : MonoBehaviour
{
	bool lastShowStatus;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Editing records the current active state and hides the object; leaving edit mode restores
	/// that state.
	/// </summary>
	public void SetDisplayMode (bool isEdit)
	{
		if (isEdit)
		{
			lastShowStatus = gameObject.activeSelf;
			gameObject.SetActive (false);
		}
		else
		{
			gameObject.SetActive (lastShowStatus);
		}
	}
}
