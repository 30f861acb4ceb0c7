using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// General sub-menu; it has no behaviour of its own.
/// </summary>
public class LevelEditorMenu_General : LevelEditorMenu
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
