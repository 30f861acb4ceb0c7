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
	/// In both modes the current active state is recorded and the object is hidden.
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
			lastShowStatus = gameObject.activeSelf;
			gameObject.SetActive (false);
		}
	}
}
