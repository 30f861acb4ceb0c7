// The LevelEditor scene, built in code as its missing scene file would hold it: the editor, its
// chapter, level and environment menus with their fields and events, and a play field for trials.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static class LevelEditorScene
{
    public static void Build()
    {
        // Reuses GameScene's builders for the prefabs, pool, camera, play field, characters and
        // input, so both scenes build those parts alike.
        Sprite wall = Resources.Load<Sprite>("Environment/Wall");
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        // One template serves both the editor and the trial play field.
        GameObject environmentPrefab = GameScene.EnvironmentPrefab(prefabs.transform);

        // The menu controller starts before the editor, so its sub-menus are ready when the
        // editor first fills them.
        GameObject menuObj = UIObj("LevelEditorMenu");
        LevelEditorMenuController menu = Add<LevelEditorMenuController>(menuObj);
        menu.canvas = Add<Canvas>(menuObj);
        LevelEditorController editor = Add<LevelEditorController>(Obj("LevelEditorController"));
        editor.menuController = menu;
        editor.environmentParent = Obj("Environments").transform;
        editor.environmentPrefab = environmentPrefab;

        ObjectPoolController pool = GameScene.Pool(prefabs.transform);
        // The editor's camera is also the trial play field's camera.
        editor.cameraController = GameScene.Camera("Main Camera", null);

        InGameController_LevelEditor inGame = Add<InGameController_LevelEditor>(Obj("InGameController"));
        inGame.editorController = editor;
        inGame.levelController = Add<LevelController>(Obj("LevelController"));
        inGame.cameraController = editor.cameraController;
        inGame.environmentController = GameScene.Environments("EnvironmentController", null, editor.cameraController, environmentPrefab, wall, true);
        // The same two characters are the ones the editor edits and the ones a trial plays.
        inGame.characterLeft = editor.characterLeft = GameScene.Character<CharacterObj>("CharacterLeft", null, Side.Left, pool, true);
        inGame.characterRight = editor.characterRight = GameScene.Character<CharacterObj>("CharacterRight", null, Side.Right, pool, true);
        GameScene.Pair(inGame.characterLeft, inGame.characterRight);
        // Both characters start with isActivated set in the editor.
        inGame.characterLeft.isActivated = inGame.characterRight.isActivated = true;
        inGame.blackEnd = Fill(Add<BlackEndObj>(Obj("BlackEnd")));
        inGame.screenShadow = Fill(Add<UIScreenShadow>(Obj("ScreenShadow")));
        inGame.deadMarkParent = Obj("DeadMarks").transform;
        editor.inGameController = inGame;

        // The input canvas starts enabled here, unlike in the Game scene.
        GameScene.Input(true);

        menu.chapterMenu = ChapterMenu(menuObj.transform, editor);
        menu.levelMenu = LevelMenu(menuObj.transform, editor);
        // The chapter menu keeps a reference to the level menu.
        menu.chapterMenu.levelMenu = menu.levelMenu;
        menu.environmentMenu = EnvironmentMenu(menuObj.transform, editor);
        menu.go_info = UIObj("go_info", menuObj.transform);
        // Only the chapter menu starts shown; the level and environment menus are inactive, so
        // click and type commands cannot find their widgets until they are shown.
        menu.levelMenu.gameObject.SetActive(false);
        menu.environmentMenu.gameObject.SetActive(false);
        Transform t = menuObj.transform;
        Button("Chapter", t, menu.OnChapterButtonClicked, null, false);
        Button("Level", t, menu.OnLevelButtonClicked, null, false);
        Button("Environment", t, menu.OnEnvironmentButtonClicked, null, false);
        Button("Load", t, editor.OnLoadButtonClicked, null, false);
        Button("Save", t, editor.OnSaveButtonClicked, null, false);
        Button("Try", t, editor.OnTryButtonClicked, null, false);

        // View mode hides the editor's canvas, so Edit lives on a canvas of its own.
        GameObject modeObj = UIObj("EditorMode");
        Add<Canvas>(modeObj);
        menu.go_editButton = Button("Edit", modeObj.transform, editor.OnEditButtonClicked, null, false).gameObject;
        menu.go_viewButton = Button("View", modeObj.transform, editor.OnViewButtonClicked, null, false).gameObject;
        // View starts shown and Edit hidden.
        menu.go_editButton.SetActive(false);
    }

    static LevelEditorMenu_Chapter ChapterMenu(Transform parent, LevelEditorController editor)
    {
        LevelEditorMenu_Chapter chapterMenu = Fill(Add<LevelEditorMenu_Chapter>(UIObj("ChapterMenu", parent)));
        chapterMenu.dropdown_chapter.onValueChanged.AddListener(editor.OnChapterSelected);
        Button("AddChapter", chapterMenu.transform, editor.OnAddChapterButtonClicked, null, false);
        foreach (InputField field in new[] { chapterMenu.input_bgColor, chapterMenu.input_envirColor, chapterMenu.input_charColorLeft, chapterMenu.input_charColorRight, chapterMenu.input_specialColor, chapterMenu.input_message })
        {
            // SetParent with false keeps the field's local position and size under its new parent.
            field.transform.SetParent(chapterMenu.afterChooseUI.transform, false);
            // The typed value is not passed on, since OnChapterEndEdit takes no argument.
            field.onEndEdit.AddListener(value => editor.OnChapterEndEdit());
        }
        return chapterMenu;
    }

    static LevelEditorMenu_Level LevelMenu(Transform parent, LevelEditorController editor)
    {
        LevelEditorMenu_Level levelMenu = Fill(Add<LevelEditorMenu_Level>(UIObj("LevelMenu", parent)));
        levelMenu.dropdown_level.onValueChanged.AddListener(editor.OnLevelSelected);
        Button("AddLevel", levelMenu.transform, editor.OnAddLevelButtonClicked, null, false);
        foreach (InputField field in new[] { levelMenu.input_leftPosX, levelMenu.input_leftPosY, levelMenu.input_leftScale, levelMenu.input_rightPosX, levelMenu.input_rightPosY, levelMenu.input_rightScale })
        {
            // Set before the listeners are added, so this start value calls no editor handler.
            field.text = "0";
            field.transform.SetParent(levelMenu.afterChooseUI.transform, false);
            // onValueChanged fires on every change of the text, onEndEdit once editing ends, and
            // both reach the editor.
            field.onValueChanged.AddListener(value => editor.OnLevelValueChanged());
            field.onEndEdit.AddListener(value => editor.OnLevelEndEdit());
        }
        return levelMenu;
    }

    /// <summary>
    /// The type panels hold their own fields; every field and toggle reports its changes and its
    /// end of edit to the editor, the waypoint rows too.
    /// </summary>
    static LevelEditorMenu_Environment EnvironmentMenu(Transform parent, LevelEditorController editor)
    {
        LevelEditorMenu_Environment environmentMenu = Add<LevelEditorMenu_Environment>(UIObj("EnvironmentMenu", parent));
        GameObject buttonPrefab = UIObj("EnvironmentButton", environmentMenu.transform);
        Add<Image>(buttonPrefab);
        environmentMenu.environmentButtonPrefab = Add<Button>(buttonPrefab);
        Add<Text>(UIObj("Text", buttonPrefab.transform));
        // A hidden button template with an Image and a child Text, kept as
        // environmentButtonPrefab.
        buttonPrefab.SetActive(false);
        UIEditorWaypoint waypointPrefab = Fill(Add<UIEditorWaypoint>(UIObj("Waypoint", environmentMenu.transform)));
        waypointPrefab.gameObject.SetActive(false);
        environmentMenu.waypointPrefab = waypointPrefab;
        environmentMenu.environmentScroll = Fill(Add<ScrollRect>(UIObj("environmentScroll", environmentMenu.transform)));
        // Environment buttons go into the scroll view's content.
        environmentMenu.environmentParent = environmentMenu.environmentScroll.content;
        Fill(environmentMenu);
        environmentMenu.dropdown_environment.onValueChanged.AddListener(editor.OnEnvironmentTypeSelected);
        // Options are added in order, so their indices are fixed: "pick dropdown_loopType 1"
        // selects Yoyo, and the curve starts run Top 0, Right 1, Bottom 2, Left 3.
        environmentMenu.dropdown_pathType.options.Add(new Dropdown.OptionData("Linear"));
        environmentMenu.dropdown_pathType.options.Add(new Dropdown.OptionData("CatmullRom"));
        environmentMenu.dropdown_loopType.options.Add(new Dropdown.OptionData("Restart"));
        environmentMenu.dropdown_loopType.options.Add(new Dropdown.OptionData("Yoyo"));
        environmentMenu.dropdown_loopType.options.Add(new Dropdown.OptionData("Incremental"));
        foreach (string start in new[] { "Top", "Right", "Bottom", "Left" })
            environmentMenu.dropdown_curveStart.options.Add(new Dropdown.OptionData(start));

        Transform details = environmentMenu.afterChooseUI.transform;
        // GetFields with no flags returns only the public fields, so each public widget field is
        // placed according to its name.
        foreach (FieldInfo field in typeof(LevelEditorMenu_Environment).GetFields())
        {
            Component widget = field.GetValue(environmentMenu) as Component;
            string name = field.Name;
            // Tests run top to bottom: a name starting input_dynamic goes to the dynamic panel
            // before the plain input_ test could send it to the details, and the ui_ panels
            // themselves go under the details; a field matching nothing stays where it is.
            Transform panel = name.StartsWith("ui_") ? details
                : name.StartsWith("input_dynamic") || name == "dropdown_pathType" || name == "dropdown_loopType" || name == "dropdown_curveStart" || name == "waypointScroll" ? environmentMenu.ui_dynamic.transform
                : name.StartsWith("input_autoWalk") ? environmentMenu.ui_autowalk.transform
                : name.Contains("_trigger") ? environmentMenu.ui_trigger.transform
                : name.Contains("_remoteControl") ? environmentMenu.ui_remoteControl.transform
                : name.StartsWith("input_") ? details : null;
            if (panel != null)
                (widget != null ? widget.transform : ((GameObject)field.GetValue(environmentMenu)).transform).SetParent(panel, false);
            if (name.StartsWith("ui_"))
                ((GameObject)field.GetValue(environmentMenu)).SetActive(false);
        }
        // The true includes inactive children; without it, the fields in the panels just hidden
        // and those in the waypoint template would stay unwired.
        foreach (InputField field in environmentMenu.GetComponentsInChildren<InputField>(true))
            Wire(field, editor);
        // A toggle or a dropdown has no end of edit: its change is kept at once.
        foreach (Toggle toggle in environmentMenu.GetComponentsInChildren<Toggle>(true))
            Wire(toggle.onValueChanged, editor);
        // The two path dropdowns share the wiring; dropdown_environment has its own handler above.
        Wire(environmentMenu.dropdown_pathType.onValueChanged, editor);
        Wire(environmentMenu.dropdown_loopType.onValueChanged, editor);

        Transform t = environmentMenu.transform;
        Button("AddEnvironment", t, editor.OnAddEnvironmentButtonClicked, null, false);
        // Delete, Clone and ChooseImage sit in the details and the waypoint buttons in the dynamic
        // panel; while a panel is inactive, click commands report its buttons as not clickable.
        Button("DeleteEnvironment", details, editor.OnDeleteEnvironmentButtonClicked, null, false);
        Button("CloneEnvironment", details, editor.OnCloneEnvironmentButtonClicked, null, false);
        Button("ChooseImage", details, editor.OnChooseImageButtonClicked, null, false);
        Transform dynamic = environmentMenu.ui_dynamic.transform;
        Button("AddWaypoint", dynamic, editor.OnAddWaypointButtonClicked, null, false);
        Button("DeleteWaypoint", dynamic, editor.OnDeleteWaypointButtonClicked, null, false);
        Button("GenerateCurve", dynamic, editor.OnGenerateCurveButtonClicked, null, false);
        return environmentMenu;
    }

    static void Wire(InputField field, LevelEditorController editor)
    {
        // Every field but input_imagePath starts at 0; the text is set before the listeners are
        // added, so this calls no handler.
        if (field.name != "input_imagePath")
            field.text = "0";
        field.onValueChanged.AddListener(value => editor.OnEnvironmentValueChanged());
        field.onEndEdit.AddListener(value => editor.OnEnvironmentEndEdit());
    }

    static void Wire<T>(UnityEvent<T> onValueChanged, LevelEditorController editor)
    {
        // Listeners run in the order they were added, so each change reaches
        // OnEnvironmentValueChanged first and then OnEnvironmentEndEdit.
        onValueChanged.AddListener(value => editor.OnEnvironmentValueChanged());
        onValueChanged.AddListener(value => editor.OnEnvironmentEndEdit());
    }
}
