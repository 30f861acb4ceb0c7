/*
 * Moves chapter data between Chapter objects and the chapter form. The dropdown lists chapter
 * names behind a blank first option, and five colors plus a message appear as text. Colors go out
 * through Helper.ColorToHex in SetChapter and come back through Helper.HexToColor in
 * RetrieveChapter, which writes into the given Chapter in place. A forced selection also refreshes
 * the level menu's shown value.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LevelEditorMenu_Chapter : LevelEditorMenu
{
	public LevelEditorMenu_Level levelMenu;

	public InputField input_newChapter;
	public Dropdown dropdown_chapter;
	public InputField input_bgColor;
	public InputField input_envirColor;
	public InputField input_charColorLeft;
	public InputField input_charColorRight;
	public InputField input_specialColor;
	public InputField input_message;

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
	public string GetNewChapterName ()
	{
		return input_newChapter.text;
	}

	// refresh show
	public void RefreshDropdownChapter (List<Chapter> chapterList)
	{
		dropdown_chapter.ClearOptions ();

		// The blank option takes index 0, so value 0 means no chapter and chapterList[k] sits at
		// value k + 1; three chapters give four options.
		dropdown_chapter.options.Add (new Dropdown.OptionData (string.Empty));
		foreach (var t in chapterList)
		{
			dropdown_chapter.options.Add (new Dropdown.OptionData (t.name));
		}

		dropdown_chapter.RefreshShownValue ();

		// Here the panel depends only on the list having chapters; SelectChapter later ties it to
		// the selected value being above 0.
		afterChooseUI.SetActive (chapterList.Count > 0);
	}

	public void RefreshDropdown ()
	{
		dropdown_chapter.RefreshShownValue ();
	}

	public void SelectChapter (int value, bool isForce = true)
	{
		// Without isForce the dropdown is left as it is and only the panel follows the given
		// value.
		if (isForce)
		{
			dropdown_chapter.value = value;
			levelMenu.RefreshDropdown ();
		}

		afterChooseUI.SetActive (value > 0);
	}

	public void SetChapter (Chapter chapter)
	{
		input_bgColor.text = Helper.ColorToHex (chapter.bgColor);
		input_envirColor.text = Helper.ColorToHex (chapter.environmentColor);
		input_charColorLeft.text = Helper.ColorToHex (chapter.characterColorLeft);
		input_charColorRight.text = Helper.ColorToHex (chapter.characterColorRight);
		input_specialColor.text = Helper.ColorToHex (chapter.specialColor);
		input_message.text = chapter.message;

		Debug.Log (Helper.ColorToHex (chapter.bgColor));
		Debug.Log (Helper.ColorToHex (chapter.environmentColor));
	}

	public void RetrieveChapter (Chapter chapter)
	{
		chapter.bgColor = Helper.HexToColor (input_bgColor.text);
		chapter.environmentColor = Helper.HexToColor (input_envirColor.text);
		chapter.characterColorLeft = Helper.HexToColor (input_charColorLeft.text);
		chapter.characterColorRight = Helper.HexToColor (input_charColorRight.text);
		chapter.specialColor = Helper.HexToColor (input_specialColor.text);
		chapter.message = input_message.text;
	}

}
