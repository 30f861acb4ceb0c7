/*
 * Routes calls from the rest of the editor to the chapter, level and environment sub-menus. On its
 * own it only picks which sub-menu is open and sets the canvas and mode-button visibility. Each
 * button handler closes all three sub-menus before opening one, so at most one stays active. Start
 * runs Init, which prepares the environment menu; that menu's refresh and waypoint calls depend on
 * Init having run.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LevelEditorMenuController : MonoBehaviour
{
	public LevelEditorMenu_Chapter chapterMenu;
	public LevelEditorMenu_Level levelMenu;
	public LevelEditorMenu_Environment environmentMenu;

	public Canvas canvas;
	public GameObject go_editButton;
	public GameObject go_viewButton;
	public GameObject go_info;

	// Use this for initialization
	void Start ()
	{
		Init ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// CloseAllMenu runs before the target menu is activated, so clicking the button of the menu
	/// already open leaves it open.
	/// </summary>
	public void OnChapterButtonClicked ()
	{
		CloseAllMenu ();
		chapterMenu.SetActive (true);
	}

	public void OnLevelButtonClicked ()
	{
		CloseAllMenu ();
		levelMenu.SetActive (true);
	}

	public void OnEnvironmentButtonClicked ()
	{
		CloseAllMenu ();
		environmentMenu.SetActive (true);
	}

	// getter
	public string GetNewChapterName ()
	{
		return chapterMenu.GetNewChapterName ();
	}

	public int GetNewLevelAfter ()
	{
		return levelMenu.GetNewLevelAfter ();
	}

	// refresh show
	public void RefreshDropdownChapter (List<Chapter> chapterList)
	{
		chapterMenu.RefreshDropdownChapter (chapterList);
	}

	public void SelectChapter (int value, bool isForce = true)
	{
		chapterMenu.SelectChapter (value, isForce);
	}

	public void SetChapter (Chapter chapter)
	{
		chapterMenu.SetChapter (chapter);
	}

	public void RetrieveChapter (Chapter chapter)
	{
		chapterMenu.RetrieveChapter (chapter);
	}

	public void RefreshDropdownLevel (int numLevel)
	{
		levelMenu.RefreshDropdownLevel (numLevel);
	}

	public void SelectLevel (int value, bool isForce = true)
	{
		levelMenu.SelectLevel (value, isForce);
	}

	public void SetLevel (Level level)
	{
		levelMenu.SetLevel (level);
	}

	public void RetrieveLevel (Level level)
	{
		levelMenu.RetrieveLevel (level);
	}

	public void RefreshEnvironmentList (List<EnvironmentInfo> environmentList, System.Action<int> callback)
	{
		environmentMenu.RefreshEnvironmentList (environmentList, callback);
	}

	public void SelectEnvironment (int buttonIndex)
	{
		environmentMenu.SelectEnvironment (buttonIndex);
	}

	public void SetEnvironmentInfo (EnvironmentInfo info)
	{
		environmentMenu.SetEnvironmentInfo (info);
	}

	public void RetrieveEnvironmentInfo (EnvironmentInfo info)
	{
		environmentMenu.RetrieveEnvironmentInfo (info);
	}

	public void GenerateCurveWaypoint (EnvironmentInfo info)
	{
		environmentMenu.GenerateCurveWaypoint (info);
	}

	/// <summary>
	/// Edit mode shows the canvas and the view button, and view mode hides the canvas and shows the
	/// edit button, so the visible button always switches to the other mode.
	/// </summary>
	public void SetDisplayMode (bool isEdit)
	{
		go_editButton.SetActive (!isEdit);
		go_viewButton.SetActive (isEdit);
		canvas.enabled = isEdit;
	}

	public void SetTrialMode (bool isTrial)
	{
		// Leaving trial mode enables the canvas whatever display mode was set before.
		canvas.enabled = !isTrial;
	}

	// init interactable
	void Init ()
	{
		// Builds the environment type dropdown and creates the empty button and waypoint lists.
		environmentMenu.Init ();
	}

	void CloseAllMenu ()
	{
		chapterMenu.SetActive (false);
		levelMenu.SetActive (false);
		environmentMenu.SetActive (false);
	}
}
