/*
 * Edits chapter, level and environment data for the editor scene, using callbacks wired to the
 * menu. The chapter list comes from Helper.ReadChapterData, and Save writes each chapter back as a
 * JSON text file. Three indices record the current selection, and -1 means nothing is selected.
 * Menu dropdowns put an empty entry at 0, so dropdown values are one higher than list indices.
 * environmentList holds scene objects in the same order as the selected level's
 * environmentInfoList. Code that edits one list either applies the same change to the other or
 * rebuilds both with UpdateLevel, because both are indexed with currentEnvironmentIndex.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;



public class LevelEditorController : MonoBehaviour
{

    #region Paramters and variables

    public LevelEditorMenuController menuController;
    public Transform environmentParent;
    public GameObject environmentPrefab;
    public InGameController_LevelEditor inGameController;
    public CharacterObj characterLeft;
    public CharacterObj characterRight;
    public CameraController cameraController;

    private List<Chapter> chapterList;
    private int currentChapterIndex;
    private int currentLevelIndex;
    private int currentEnvironmentIndex;
    private EnvironmentType currentEnvironmentType;

    private List<EnvironmentObj> environmentList;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        Init();
    }

    private void Update()
    {

    }

    #endregion

    #region Events callback

    public void OnLoadButtonClicked()
    {
        Init();
    }

    public void OnSaveButtonClicked()
    {
        Save();
    }

    public void OnAddChapterButtonClicked()
    {
        AddChapter(menuController.GetNewChapterName());
    }

    public void OnChapterSelected(int index)
    {
        menuController.SelectChapter(index, false);

        ResetLevelSelection();
        ResetEnvironmentSelection();

        // The level and environment selection is cleared before this check, so choosing the empty
        // entry still clears both.
        if (index <= 0)
            return;
        
        // The offset turns a dropdown value into a list index: a value of 3 selects
        // chapterList[2].
        index--;
        currentChapterIndex = index;

        menuController.RefreshDropdownLevel(chapterList[currentChapterIndex].numLevel);
        UpdateChapter();
        UpdateLevel();
    }

    public void OnChapterEndEdit()
    {
        if (currentChapterIndex < 0)
            return;
        // This writes the menu fields into the stored chapter, then reapplies its colours to the
        // scene.
        menuController.RetrieveChapter(chapterList[currentChapterIndex]);
        UpdateChapter();
    }

    public void OnAddLevelButtonClicked()
    {
        // AddLevel returns the new level's index. The menu is then given that index plus one, to
        // allow for the empty dropdown entry.
        currentLevelIndex = chapterList[currentChapterIndex].AddLevel(menuController.GetNewLevelAfter());
        
        menuController.RefreshDropdownLevel(chapterList[currentChapterIndex].numLevel);
        menuController.SelectLevel(currentLevelIndex+1);
        menuController.RefreshEnvironmentList(chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex), OnEnvironmentSelected);
        ResetEnvironmentSelection();
        UpdateLevel();
    }

    public void OnLevelSelected(int index)
    {

        menuController.SelectLevel(index, false);
        ResetEnvironmentSelection();

        if (index <= 0)
            return;

        index--;
        currentLevelIndex = index;

        menuController.RefreshEnvironmentList(chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex), OnEnvironmentSelected);
        UpdateLevel();
    }

    public void OnLevelValueChanged()
    {
        // The menu values go into a throwaway Level, so the characters preview the change while
        // the stored level stays unchanged until OnLevelEndEdit.
        Level level = new Level();
        menuController.RetrieveLevel(level);
        characterLeft.position = level.leftPos;
        characterRight.position = level.rightPos;
        characterLeft.scale = new Vector2(level.leftScale, level.leftScale);
        characterRight.scale = new Vector2(level.rightScale, level.rightScale);
    }

    public void OnLevelEndEdit()
    {
        if (currentChapterIndex < 0 || currentLevelIndex<0)
            return;

        Level level = chapterList[currentChapterIndex].GetLevel(currentLevelIndex);
        menuController.RetrieveLevel(level);
        characterLeft.position = level.leftPos;
        characterRight.position = level.rightPos;
    }

    public void OnAddEnvironmentButtonClicked()
    {
        // The info list gets the new entry and environmentList gets a matching object, so the two
        // lists stay aligned by index.
        currentEnvironmentIndex = chapterList[currentChapterIndex].AddEnvironment(currentLevelIndex, currentEnvironmentType);
        environmentList.Add(CreateEnvironment(chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex)));
        menuController.RefreshEnvironmentList(chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex), OnEnvironmentSelected);
        OnEnvironmentSelected(currentEnvironmentIndex);
    }

    public void OnEnvironmentTypeSelected(int index)
    {
        currentEnvironmentType = (EnvironmentType)index;
    }

    public void OnEnvironmentSelected(int buttonIndex)
    {
        currentEnvironmentIndex = buttonIndex;
        menuController.SelectEnvironment(currentEnvironmentIndex);
        menuController.SetEnvironmentInfo(chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex));
    }

    public void OnEnvironmentValueChanged()
    {
        if (currentChapterIndex < 0 || currentLevelIndex < 0 ||currentEnvironmentIndex<0)
            return;

        EnvironmentInfo environmentInfo = chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        if (environmentInfo == null)
            return;
        // Menu values go into a copy that the scene previews, and the stored info is left
        // unchanged until the edit ends.
        EnvironmentInfo previewInfo = environmentInfo.Clone();
        menuController.RetrieveEnvironmentInfo(previewInfo);
        UpdateEnvironment(previewInfo);
    }

    public void OnEnvironmentEndEdit()
    {
        if (currentChapterIndex < 0 || currentLevelIndex < 0 ||currentEnvironmentIndex<0)
            return;

        // Unlike the preview, this writes the menu values into the stored info, so they are kept
        // and later saved.
        EnvironmentInfo environmentInfo = chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        menuController.RetrieveEnvironmentInfo(environmentInfo);
        UpdateEnvironment(environmentInfo);
    }

    public void OnViewButtonClicked()
    {
        menuController.SetDisplayMode(false);
    }

    public void OnEditButtonClicked()
    {
        menuController.SetDisplayMode(true);
    }

    public void OnChooseImageButtonClicked()
    {
        // The image named in the image field goes into the selected environment.
        OnEnvironmentEndEdit();
    }

    public void OnAddWaypointButtonClicked()
    {
        EnvironmentInfo environmentInfo = chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        // The new waypoint starts as an empty string and only the menu is redrawn. The scene
        // object is not updated here.
        environmentInfo.parameterList.Add(string.Empty);
        menuController.SetEnvironmentInfo(environmentInfo);
    }

    public void OnDeleteWaypointButtonClicked()
    {
        EnvironmentInfo environmentInfo = chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        // This removes the last waypoint, then rebuilds the scene object from the changed info.
        environmentInfo.parameterList.RemoveAt(environmentInfo.parameterList.Count-1);
        menuController.SetEnvironmentInfo(environmentInfo);
        UpdateEnvironment(environmentInfo);

    }

    public void OnGenerateCurveButtonClicked()
    {
        EnvironmentInfo environmentInfo = chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        menuController.GenerateCurveWaypoint(environmentInfo);
    }

    public void OnDeleteEnvironmentButtonClicked()
    {
        // Only the info is removed here. UpdateLevel below destroys and recreates every scene
        // object, which restores alignment between the two lists.
        chapterList[currentChapterIndex].levelList[currentLevelIndex].environmentInfoList.RemoveAt(currentEnvironmentIndex);

        currentEnvironmentIndex = -1;
        menuController.SelectEnvironment(currentEnvironmentIndex);
        menuController.RefreshEnvironmentList(chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex), OnEnvironmentSelected);

        UpdateLevel();
    }

    public void OnCloneEnvironmentButtonClicked()
    {
        // The copy goes to the end of the list. With three environments, cloning index 1 makes
        // index 3 the current one.
        chapterList[currentChapterIndex].levelList[currentLevelIndex].environmentInfoList.Add(chapterList[currentChapterIndex].levelList[currentLevelIndex].environmentInfoList[currentEnvironmentIndex].Clone());
        currentEnvironmentIndex = chapterList[currentChapterIndex].levelList[currentLevelIndex].environmentInfoList.Count-1;
        menuController.RefreshEnvironmentList(chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex), OnEnvironmentSelected);

        UpdateLevel();
        menuController.SelectEnvironment(currentEnvironmentIndex);     
    }

    public void OnTryButtonClicked()
    {
        StartTrial();
    }

    /// <summary>
    /// InGameController_LevelEditor.FinishGame calls this. Each environment is stopped, then reset
    /// to its set-up state.
    /// </summary>
    public void StopTrial()
    {
        menuController.SetTrialMode(false);
        foreach (EnvironmentObj environmentObj in environmentList)
        {
            environmentObj.StopEnvironment();
            environmentObj.ResetEnvironment();
        }
    }

    private void OnEnvironmentUpdateStart(int index)
    {
        // index comes from the menu event and picks the matching scene object, which is handed the
        // whole list.
        environmentList[index].OnSelected(environmentList);
    }

    private void OnEnvironmentUpdateEnd()
    {
        foreach (EnvironmentObj environmentObj in environmentList)
        {
            environmentObj.OnDeselected(environmentList);
        }
    }

    #endregion

    #region Main methods
    private void Init()
    {
        // Load replaces chapterList with the stored data, so the Load button discards unsaved
        // edits.
        Load();

        currentChapterIndex = -1;
        menuController.RefreshDropdownChapter(chapterList);
        if (currentChapterIndex == 0)
            menuController.RefreshDropdownLevel(chapterList[currentChapterIndex].numLevel);
        menuController.SelectChapter(currentChapterIndex);
        ResetLevelSelection();
        ResetEnvironmentSelection();
        currentEnvironmentType = EnvironmentType.Static;
        if (environmentList == null)
            environmentList = new List<EnvironmentObj>();
        // With no level selected, UpdateLevel removes the objects of the level shown before.
        UpdateLevel();
        menuController.RefreshEnvironmentList(new List<EnvironmentInfo>(), OnEnvironmentSelected);
        // Init runs again on each Load, so the handlers are taken off before they are added.
        LevelEditorMenu_Environment.onEnvironmentSelected -= OnEnvironmentUpdateStart;
        LevelEditorMenu_Environment.onEnvironmentDeselected -= OnEnvironmentUpdateEnd;
        LevelEditorMenu_Environment.onEnvironmentSelected += OnEnvironmentUpdateStart;
        LevelEditorMenu_Environment.onEnvironmentDeselected += OnEnvironmentUpdateEnd;
    }

    private void Load()
    {
        chapterList = Helper.ReadChapterData();
    }

    private void Save()
    {
        foreach (Chapter chapter in chapterList)
        {
            JSONObject rootJson = chapter.ToJson();
            File.WriteAllText(Application.dataPath + "/Resources/Data/ChapterData/" + chapter.name + ".txt", rootJson.Print(true));
        }
    }

    private void AddChapter(string chapterName)
    {
        // A chapter with an empty name or a name already in the list is ignored.
        if (string.IsNullOrEmpty(chapterName))
            return;
        if (chapterList.Find(x => x.name == chapterName) != null)
            return;

        // The new chapter's index is the count before it is added. With two chapters it gets index
        // 2 and dropdown value 3.
        currentChapterIndex = chapterList.Count;
        chapterList.Add(new Chapter(chapterName));
        menuController.RefreshDropdownChapter(chapterList);
        menuController.SelectChapter(currentChapterIndex + 1);
        ResetLevelSelection();
        ResetEnvironmentSelection();
        UpdateLevel();
    }

    private void ResetLevelSelection()
    {
        currentLevelIndex = -1;
        menuController.SelectLevel(currentLevelIndex);
    }

    private void ResetEnvironmentSelection()
    {
        currentEnvironmentIndex = -1;
        menuController.SelectEnvironment(currentEnvironmentIndex);
        menuController.SetEnvironmentInfo(null);
    }

    private void UpdateChapter()
    {
        if (currentChapterIndex < 0)
            return;
        Chapter chapter = chapterList[currentChapterIndex];
        cameraController.SetColor(chapter.bgColor);
        for(int i=0;i< environmentList.Count;i++)
        {
            // Environments with isOverrideColor keep their own colour. All the others take the
            // chapter's environment colour.
            if (!environmentList[i].isOverrideColor)
                environmentList[i].SetColor(chapter.environmentColor);
        }
        menuController.SetChapter(chapter);
        characterLeft.SetColor(chapter.characterColorLeft);
        characterRight.SetColor(chapter.characterColorRight);
    }

    private void UpdateLevel()
    {
        // All scene objects are destroyed from the front until the list is empty, so this also
        // clears the scene when nothing is selected.
        while (environmentList.Count > 0)
        {
            Destroy(environmentList[0].gameObject);
            environmentList.RemoveAt(0);
        }

        if (currentChapterIndex >= 0 && currentLevelIndex >= 0)
        {
            foreach (EnvironmentInfo environmentInfo in chapterList[currentChapterIndex].GetEnvironmentInfoList(currentLevelIndex))
            {
                environmentList.Add(CreateEnvironment(environmentInfo));
            }
        }

        // Character positions and the menu's level fields come from the stored level.
        if (currentLevelIndex >= 0)
        {
            Level level = chapterList[currentChapterIndex].GetLevel(currentLevelIndex);
            characterLeft.position = level.leftPos;
            characterRight.position = level.rightPos;
            menuController.SetLevel(level);
        }
    }

    private void UpdateEnvironment(EnvironmentInfo info = null)
    {
        // Leaving info null uses the stored info, while the preview passes a clone. Either way,
        // the object at the same index in environmentList is set up again.
        if (info == null)
            info =chapterList[currentChapterIndex].GetEnvironmentInfo(currentLevelIndex, currentEnvironmentIndex);
        environmentList[currentEnvironmentIndex].SetUp(info, true, false);
    }

    private EnvironmentObj CreateEnvironment(EnvironmentInfo info)
    {
        Debug.Log("CreateEnvironment");
        GameObject environmentObj = Instantiate(environmentPrefab);

        // Factory builds the object for info.type. After set-up it always takes the current
        // chapter's environment colour.
        EnvironmentObj instance = EnvironmentObj.Factory(environmentObj, info.type);
        instance.SetParent(environmentParent);
        instance.SetUp(info, true, false);
        instance.SetColor(chapterList[currentChapterIndex].environmentColor);
        return instance;
    }

    private void StartTrial()
    {
        // Trials start with the characters at the stored start positions, not at any previewed
        // ones.
        Level level = chapterList[currentChapterIndex].GetLevel(currentLevelIndex);
        characterLeft.position = level.leftPos;
        characterRight.position = level.rightPos;

        menuController.SetTrialMode(true);
        // This sets the in-game controller's isInGame flag, so its Update starts moving the
        // characters.
        inGameController.OnRestartButtonClicked();

        foreach (EnvironmentObj environmentObj in environmentList)
        {
            // Each environment starts with the full list passed in.
            environmentObj.StartEnvironment(environmentList);
        }
    }


    #endregion
}
