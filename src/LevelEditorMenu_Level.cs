/*
 * Moves level data between Level objects and the level form. The dropdown lists numbered levels
 * behind a blank first option, and the two positions and scales appear as text. SetLevel fills the
 * fields, and RetrieveLevel parses them back into the given Level in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorMenu_Level : LevelEditorMenu
{
	public InputField input_newLevelAfter;
	public Dropdown dropdown_level;
	public InputField input_leftPosX;
	public InputField input_leftPosY;
	public InputField input_leftScale;
	public InputField input_rightPosX;
	public InputField input_rightPosY;
	public InputField input_rightScale;

	public GameObject afterChooseUI;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	// true getter
	public int GetNewLevelAfter ()
	{
		// An empty field returns -1; any other text goes through int.Parse, so non-numeric text
		// throws.
		return string.IsNullOrEmpty (input_newLevelAfter.text)
		       ? -1
			   : int.Parse (input_newLevelAfter.text);
	}

	// refresh show
	public void RefreshDropdownLevel (int numLevel)
	{
		dropdown_level.ClearOptions ();

		// The blank option sits at index 0: numLevel 3 gives "", Level 1, Level 2 and Level 3, so
		// value n is level n.
		dropdown_level.options.Add (new Dropdown.OptionData (string.Empty));
		for (int i = 1; i <= numLevel; i++)
		{
			dropdown_level.options.Add (new Dropdown.OptionData ("Level " + i));
		}

		RefreshDropdown ();
	}

	// use to refresh when self not selected, but changed by other chapter menu
	public void RefreshDropdown ()
	{
		dropdown_level.RefreshShownValue ();
	}

	public void SelectLevel (int value, bool isForce = true)
	{
		// Only a forced call sets the dropdown; otherwise only the panel follows the given value.
		if (isForce)
		{
			dropdown_level.value = value;
			RefreshDropdown ();
		}

		Debug.Log ("Select Level " + value);

		afterChooseUI.SetActive (value > 0);

	}

	public void SetLevel (Level level)
	{
		input_leftPosX.text = level.leftPos.x.ToString ();
		input_leftPosY.text = level.leftPos.y.ToString ();
		input_leftScale.text = level.leftScale.ToString ();
		input_rightPosX.text = level.rightPos.x.ToString ();
		input_rightPosY.text = level.rightPos.y.ToString ();
		input_rightScale.text = level.rightScale.ToString ();
	}

	public void RetrieveLevel (Level level)
	{
		// Fields are parsed in order, so a bad entry later in the form throws after earlier values
		// have already been written.
		level.leftPos = new Vector2 (float.Parse (input_leftPosX.text), float.Parse (input_leftPosY.text));
		level.leftScale = float.Parse (input_leftScale.text);
		level.rightPos = new Vector2 (float.Parse (input_rightPosX.text), float.Parse (input_rightPosY.text));
		level.rightScale = float.Parse (input_rightScale.text);
	}
}
