// The Game scene, built in code as its missing scene file would hold it: the controllers, the
// play field, the level preview and the menus, joined as their fields and comments say.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class GameScene
{
    /// <summary>
    /// Creates every object of the scene in one pass and links them through their fields as they
    /// are made; a field can only take what is already built, which is why the pool comes before
    /// every character and the settings and credits menus come before the chapter menu buttons that
    /// show them.
    /// </summary>
    public static void Build()
    {
        Sprite wall = Resources.Load<Sprite>("Environment/Wall");
        GameObject prefabs = Obj("Prefabs");
        // Templates live under this root, which is made inactive, so they and their children stay
        // inactive: they run no updates and the object searches in Commands never see them.
        prefabs.SetActive(false);

        LocalizationController localization = Add<LocalizationController>(Obj("LocalizationController"));
        localization.font_default = new Font("Default");
        localization.font_japanese = new Font("Japanese");
        Add<GameController>(Obj("GameController"));
        LevelController levelController = Add<LevelController>(Obj("LevelController"));
        AudioController audio = Fill(Add<AudioController>(Obj("AudioController")));
        audio.bgm_menu = Clip("bgm_menu", 60f);
        audio.bgm_ingame = Clip("bgm_ingame", 60f);
        audio.sfx_success = Clip("sfx_success", 3f);
        audio.sfx_fail = Clip("sfx_fail", 1f);
        audio.sfx_chapter = Clip("sfx_chapter", 0.5f);
        audio.sfx_button = Clip("sfx_button", 0.2f);
        audio.sfx_share = Clip("sfx_share", 0.5f);
        // The music source plays the menu music on awake, looping.
        audio.bgmAudio.clip = audio.bgm_menu;
        audio.bgmAudio.loop = true;
        audio.bgmAudio.Play();
        Add<PlatformSocialController>(Obj("PlatformSocialController"));
        Add<AchievementController>(Obj("AchievementController"));
        // One pool serves every character built below, for footprints, and holds the dead-mark
        // template.
        ObjectPoolController pool = Pool(prefabs.transform);
        Fill(Add<ScreenshotController>(Obj("ScreenshotController")));
        HUDFPS hud = Add<HUDFPS>(UIObj("HUDFPS"));
        // The frame counter gets a canvas of its own.
        Add<Canvas>(hud.gameObject);
        Fill(hud);
        GameObject environmentPrefab = EnvironmentPrefab(prefabs.transform);

        CameraController cameraController = Camera("Main Camera", null);
        // CameraMatchScreen is handed the same Camera the controller holds.
        Add<CameraMatchScreen>(cameraController.gameObject).camera = cameraController.camera;

        // Play field
        InGameController inGame = Add<InGameController>(Obj("InGameController"));
        inGame.levelController = levelController;
        inGame.cameraController = cameraController;
        // The play field's walls get colliders (true), unlike the preview's below.
        inGame.environmentController = Environments("EnvironmentController", null, cameraController, environmentPrefab, wall, true);
        // Only these two and the editor's pair get physics; Character puts the left one at x -800
        // and the right at 800.
        inGame.characterLeft = Character<CharacterObj>("CharacterLeft", null, Side.Left, pool, true);
        inGame.characterRight = Character<CharacterObj>("CharacterRight", null, Side.Right, pool, true);
        // Marks the left character as main and links each character to the other.
        Pair(inGame.characterLeft, inGame.characterRight);
        inGame.blackEnd = Fill(Add<BlackEndObj>(Obj("BlackEnd")));
        inGame.blackEnd.zoomInSize = new Vector2(400f, 400f);
        inGame.screenShadow = Fill(Add<UIScreenShadow>(Obj("ScreenShadow")));
        inGame.deadMarkParent = Obj("DeadMarks").transform;

        // The input canvas and the handler both start disabled, so the sticks take no touches at
        // first; Commands.Touch still reaches the handler, since it calls its methods directly.
        Input(false);

        // The level preview sits far from the play field, so the two never touch.
        GameObject previewRoot = Obj("LevelPreview");
        // A camera of size 540 sees 540 units above and below its centre, so 10000 units up keeps
        // each view well clear of the other's contents.
        previewRoot.transform.position = new Vector3(0f, 10000f, 0f);
        LevelPreview preview = Add<LevelPreview>(previewRoot);
        CameraController previewCamera = Camera("PreviewCamera", previewRoot.transform);
        preview.previewCamera = previewCamera.camera;
        // 1920 by 1080 with no depth buffer; its 1080 rows match the 1080 units a camera of size
        // 540 spans.
        preview.renderTexture_preview = new RenderTexture(1920, 1080, 0);
        // Nothing built for the preview gets a collider or a rigid body: its walls are made with
        // isCollide false and its characters without physics.
        preview.environmentController = Environments("PreviewEnvironmentController", previewRoot.transform, previewCamera, environmentPrefab, wall, false);
        preview.characterLeft = Character<CharacterObj>("PreviewCharacterLeft", previewRoot.transform, Side.Left, pool, false);
        preview.characterRight = Character<CharacterObj>("PreviewCharacterRight", previewRoot.transform, Side.Right, pool, false);
        Pair(preview.characterLeft, preview.characterRight);
        // The preview's footprints go under its root, so they share its offset.
        preview.footprintParent = Obj("PreviewFootprints", previewRoot.transform).transform;

        // Menus
        UISettingMenu settings = SettingMenu();
        UICreditMenu credits = Add<UICreditMenu>(UIObj("CreditMenu"));
        Add<Canvas>(credits.gameObject);
        // The cast relies on UIObj giving a RectTransform; a plain Transform would throw
        // InvalidCastException.
        credits.rectTransform = (RectTransform)credits.transform;
        Fill(credits);
        Label(credits.transform, "CreditsText", "text_credits");
        // The buttons whose handlers play the menu sound themselves carry no UIButtonSFX.
        Button("CloseCredits", credits.transform, credits.OnCloseButtonClicked, "Close", false);

        // The title menu and the end menu are the only menus whose canvases start enabled.
        TitleMenuController title = Menu<TitleMenuController>("TitleMenu", true);
        title.inGameController = inGame;
        // Nine prints from x -900 every 150, so the last stands at 300; the start group's ten
        // prints run from -540 to 540 in steps of 120.
        title.openingFootptintGroup = FootprintGroup("OpeningFootprints", title.transform, 9, -900f, 150f);
        title.startGameFoorprintGroup = FootprintGroup("StartFootprints", title.transform, 10, -540f, 120f);
        Fill(title);
        // The mask starts 1000 units to the left, and the start text is fully transparent, so
        // Commands.Screen prints no start text while its alpha is 0.
        title.rectTrans_titleMask.anchoredPosition = new Vector2(-1000f, 0f);
        title.text_start.color = new Color(1f, 1f, 1f, 0f);
        UILocalizedLabel startLabel = Add<UILocalizedLabel>(title.text_start.gameObject);
        startLabel.label = title.text_start;
        startLabel.key = "TapToStart";
        Button("Start", title.transform, title.OnStartButtonClicked);

        ChapterMenuController chapterMenu = Menu<ChapterMenuController>("ChapterMenu", false);
        chapterMenu.levelController = levelController;
        // One UIChapter per chapter data asset in GameConfig, named UIChapter1 upward.
        chapterMenu.uiChapters = new UIChapter[GameConfig.instance.chapterDatas.Count];
        for (int i = 0; i < chapterMenu.uiChapters.Length; i++)
        {
            UIChapter chapter = Add<UIChapter>(UIObj("UIChapter" + (i + 1), chapterMenu.transform));
            chapter.rectTransform = (RectTransform)chapter.transform;
            chapter.footprintGroup = FootprintGroup("Footprints", chapter.transform, 0, 0f, 0f);
            Fill(chapter);
            // Renamed so a click command can name each chapter's button as Chapter1, Chapter2 and
            // so on.
            chapter.button.name = "Chapter" + (i + 1);
            chapterMenu.uiChapters[i] = chapter;
        }
        Fill(chapterMenu);
        // Shows the settings and credits menus built above.
        Button("Settings", chapterMenu.transform, settings.Show, "Settings");
        Button("Credits", chapterMenu.transform, credits.Show, "Credits");
        Button achievements = Button("Achievements", chapterMenu.transform, PlatformSocialController.ShowAchievement, "Achievements");
        Add<PlatformDependentObj>(achievements.gameObject);

        LevelMenuController levelMenu = Menu<LevelMenuController>("LevelMenu", false);
        levelMenu.levelController = levelController;
        levelMenu.inGameController = inGame;
        levelMenu.levelPreview = preview;
        // Makes enough level entries for the longest chapter: with chapters of 12 and 15 levels,
        // 15 entries are made and shared by all chapters.
        int numLevel = 0;
        foreach (TextAsset data in GameConfig.instance.chapterDatas)
            numLevel = System.Math.Max(numLevel, Helper.ReadChapterData(data).numLevel);
        levelMenu.uiLevels = new UILevel[numLevel];
        levelMenu.uiLevelBoxes = new UILevelBox[numLevel];
        for (int i = 0; i < numLevel; i++)
        {
            GameObject entry = UIObj("Level" + (i + 1), levelMenu.transform);
            // One object carries the entry's image, UILevel, button and UILevelBox, all sharing
            // its RectTransform.
            Add<Image>(entry);
            UILevel level = Add<UILevel>(entry);
            level.button = Add<Button>(entry);
            Fill(level);
            // Both fill images start empty, so a visible entry prints as fill 0.00 in
            // Commands.Screen.
            level.image_upper.fillAmount = level.image_lower.fillAmount = 0f;
            UILevelBox box = Add<UILevelBox>(entry);
            box.rectTransform = (RectTransform)entry.transform;
            levelMenu.uiLevels[i] = level;
            levelMenu.uiLevelBoxes[i] = Fill(box);
        }
        Fill(levelMenu);
        Button("Play", levelMenu.transform, levelMenu.OnPlayButtonClicked, "Play");
        Button("Back", levelMenu.transform, levelMenu.OnBackButtonClicked, "Back");
        RatioElement(levelMenu.transform);
        Fill(Menu<LevelMenuController_BG>("LevelMenuBG", false));

        InGameMenuController inGameMenu = Menu<InGameMenuController>("InGameMenu", false);
        inGame.menuController = inGameMenu;
        // Pause has no label and no sound component; its UIPauseButton shares the button's image
        // and gets a canvas group of its own.
        Button pause = Button("Pause", inGameMenu.transform, inGame.OnPauseButtonClicked, null, false);
        inGameMenu.pauseButton = Add<UIPauseButton>(pause.gameObject);
        inGameMenu.pauseButton.image = pause.image;
        inGameMenu.pauseButton.canvasGroup = Add<CanvasGroup>(pause.gameObject);
        Fill(inGameMenu.pauseButton);
        inGameMenu.rectTrans_pasueMenu = (RectTransform)UIObj("PauseMenu", inGameMenu.transform).transform;
        // The pause panel starts 400 units above its anchor; Resume, Level and Restart sit inside
        // it.
        inGameMenu.rectTrans_pasueMenu.anchoredPosition = new Vector2(0f, 400f);
        inGameMenu.resumeButton = UIButton<UIButton>("Resume", inGameMenu.rectTrans_pasueMenu, inGame.OnPauseResumeButtonClicked, "Resume", false);
        inGameMenu.levelButton = UIButton<UIButton>("Level", inGameMenu.rectTrans_pasueMenu, inGame.OnPauseLevelButtonClicked, "Level", false);
        inGameMenu.restartButton = UIButton<UIButton>("Restart", inGameMenu.rectTrans_pasueMenu, inGame.OnPauseRestartButtonClicked, "Restart", false);
        inGameMenu.uiTransition = Add<UITransition>(UIObj("UITransition"));
        // The transition is kept on its own canvas, held in its field.
        inGameMenu.uiTransition.canvas = Add<Canvas>(inGameMenu.uiTransition.gameObject);
        Fill(inGameMenu.uiTransition);
        Fill(inGameMenu);

        GameEndMenuController endMenu = Menu<GameEndMenuController>("GameEndMenu", true);
        // The end menu's canvas is enabled but its group's alpha is 0, so Commands.Screen skips
        // its widgets until the alpha rises; Commands.Reachable ignores alpha, so Retry may still
        // be clicked by name.
        endMenu.canvasGroup.alpha = 0f;
        endMenu.buttons = new[] { UIButton<UIButton>("Retry", endMenu.transform, endMenu.OnRetryButtonClicked, "Retry") };
        Fill(endMenu);
        GameEndController gameEnd = Add<GameEndController>(Obj("GameEndController"));
        gameEnd.menuController = endMenu;
        gameEnd.characterLeft = Character<CharacterObj>("EndCharacterLeft", null, Side.Left, pool, false);
        gameEnd.characterRight = Character<CharacterObj>("EndCharacterRight", null, Side.Right, pool, false);
        // Placed at x -1045 and 1045, further out than the -800 and 800 that Character gives.
        gameEnd.characterLeft.transform.position = new Vector3(-1045f, 0f, 0f);
        gameEnd.characterRight.transform.position = new Vector3(1045f, 0f, 0f);
        Pair(gameEnd.characterLeft, gameEnd.characterRight);
    }

    /// <summary>The object pool with its footprint and dead-mark templates.</summary>
    public static ObjectPoolController Pool(Transform prefabs)
    {
        ObjectPoolController pool = Add<ObjectPoolController>(Obj("ObjectPoolController"));
        // Both templates are made under the inactive Prefabs root passed in.
        pool.footprintPrefab = Fill(Add<FootprintObj>(Obj("Footprint", prefabs)));
        pool.deadMarkPrefab = Fill(Add<DeadMarkObj>(Obj("DeadMark", prefabs)));
        return pool;
    }

    /// <summary>The template that EnvironmentObj.Factory turns into each obstacle.</summary>
    public static GameObject EnvironmentPrefab(Transform prefabs)
    {
        GameObject prefab = Obj("Environment", prefabs);
        // Tagged Environment like the walls; because the template is inactive, Commands.Screen
        // never lists it.
        prefab.tag = "Environment";
        Add<SpriteRenderer>(prefab);
        return prefab;
    }

    /// <summary>The two sticks on the screen's halves, taking touches while enabled.</summary>
    public static InputHandler Input(bool isEnable)
    {
        InputHandler input = Add<InputHandler>(UIObj("InputHandler"));
        input.canvas = Add<Canvas>(input.gameObject);
        // The canvas and the handler's own flag follow the same argument: false in the Game scene,
        // true in the level editor.
        input.canvas.enabled = isEnable;
        input.isEnable = isEnable;
        input.canvasGroup = Add<CanvasGroup>(input.gameObject);
        input.canvasRectTrans = (RectTransform)input.transform;
        // Sticks are 300 by 300 with a radius of 100; only the left one has isLeft set.
        input.leftStick = Joystick("LeftStick", input.transform, true);
        input.rightStick = Joystick("RightStick", input.transform, false);
        return input;
    }

    public static CameraController Camera(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        Camera camera = Add<Camera>(go);
        // Half-height 540, so the view spans 1080 units from top to bottom.
        camera.orthographicSize = 540f;
        CameraController controller = Add<CameraController>(go);
        controller.camera = camera;
        return controller;
    }

    /// <summary>An environment controller with its parent, prefab and four boundary walls.</summary>
    public static EnvironmentController Environments(string name, Transform parent, CameraController camera, GameObject prefab, Sprite wall, bool isCollide)
    {
        EnvironmentController controller = Add<EnvironmentController>(Obj(name, parent));
        controller.cameraController = camera;
        // With no parent the objects are named Environments and Boundary; under LevelPreview they
        // become LevelPreviewEnvironments and LevelPreviewBoundary, because the boundary name
        // replaces Environments in the parent's name.
        controller.environmentParent = Obj(parent == null ? "Environments" : parent.name + "Environments", parent).transform;
        controller.environmentPrefab = prefab;
        controller.isCollide = isCollide;
        EnvironmentBoundaryObj boundary = Add<EnvironmentBoundaryObj>(Obj(controller.environmentParent.name.Replace("Environments", "Boundary"), controller.environmentParent));
        // Side walls are scaled 100 by 1280, top and bottom walls 2120 by 100.
        boundary.boundaryLeft = Wall("BoundaryLeft", boundary.transform, new Vector3(100f, 1280f, 1f), wall, isCollide);
        boundary.boundaryRight = Wall("BoundaryRight", boundary.transform, new Vector3(100f, 1280f, 1f), wall, isCollide);
        boundary.boundaryTop = Wall("BoundaryTop", boundary.transform, new Vector3(2120f, 100f, 1f), wall, isCollide);
        boundary.boundaryBottom = Wall("BoundaryBottom", boundary.transform, new Vector3(2120f, 100f, 1f), wall, isCollide);
        controller.environmentBoundary = boundary;
        return controller;
    }

    static EnvironmentObj Wall(string name, Transform parent, Vector3 scale, Sprite sprite, bool isCollide)
    {
        GameObject go = Obj(name, parent);
        go.tag = "Environment";
        go.transform.localScale = scale;
        SpriteRenderer spriteRenderer = Add<SpriteRenderer>(go);
        spriteRenderer.sprite = sprite;
        EnvironmentObj wall = Add<EnvironmentObj>(go);
        wall.spriteRenderer = spriteRenderer;
        // Every wall has isKill set; only a colliding one gets a PolygonCollider2D.
        wall.isKill = true;
        if (isCollide)
            wall.collider2D = Add<PolygonCollider2D>(go);
        return wall;
    }

    /// <summary>A character with its blank sprite, eye and footprint settings; only the two that play get physics.</summary>
    public static T Character<T>(string name, Transform parent, Side side, ObjectPoolController pool, bool withPhysics) where T : CharacterObj
    {
        GameObject go = Obj(name, parent);
        go.tag = "Character";
        go.transform.localPosition = new Vector3(side == Side.Left ? -800f : 800f, 0f, 0f);
        SpriteRenderer spriteRenderer = Add<SpriteRenderer>(go);
        // A blank sprite of the character's declared width and height.
        spriteRenderer.sprite = BlankSprite(CharacterObj.CHARACTER_WIDTH, CharacterObj.CHARACTER_HEIGHT);
        T character = Add<T>(go);
        character.spriteRenderer = spriteRenderer;
        character.side = side;
        // The footprint root shares the character's parent rather than sitting under it, so
        // footprints placed there stay put when the character moves.
        character.footprintParent = Obj(name + "Footprints", parent).transform;
        character.footprintPrefab = pool.footprintPrefab;
        character.footprintDistance = 40f;
        character.footprintRadius = 15f;
        if (withPhysics)
        {
            character.rigidBody = Add<Rigidbody2D>(go);
            character.collider = Add<PolygonCollider2D>(go);
        }
        // The eye is a child, so it moves with the character.
        character.characterEye = Fill(Add<CharacterEyeObj>(Obj("Eye", go.transform)));
        return character;
    }

    public static void Pair(CharacterObj left, CharacterObj right)
    {
        // Only the left one is marked main here.
        left.isMain = true;
        left.anotherCharacter = right;
        right.anotherCharacter = left;
    }

    static UIJoystick Joystick(string name, Transform parent, bool isLeft)
    {
        UIJoystick stick = Add<UIJoystick>(UIObj(name, parent));
        stick.rectTrans = (RectTransform)stick.transform;
        stick.rectTrans.sizeDelta = new Vector2(300f, 300f);
        stick.canvasGroup = Add<CanvasGroup>(stick.gameObject);
        stick.radius = 100f;
        stick.isLeft = isLeft;
        return Fill(stick);
    }

    static T Menu<T>(string name, bool isShown) where T : MenuController
    {
        GameObject go = UIObj(name);
        Canvas canvas = Add<Canvas>(go);
        // Hiding goes through the canvas rather than SetActive, so the menu object is not
        // deactivated here.
        canvas.enabled = isShown;
        T menu = Add<T>(go);
        menu.canvas = canvas;
        menu.canvasGroup = Add<CanvasGroup>(go);
        menu.rectTransform = (RectTransform)go.transform;
        return menu;
    }

    /// <summary>Footprints in a row from x, hidden until shown.</summary>
    public static UIFootprintGroup FootprintGroup(string name, Transform parent, int count, float x, float step)
    {
        UIFootprintGroup group = Add<UIFootprintGroup>(UIObj(name, parent));
        for (int i = 0; i < count; i++)
        {
            UIFootprint footprint = Add<UIFootprint>(UIObj("Footprint" + (i + 1), group.transform));
            footprint.rectTransform = (RectTransform)footprint.transform;
            Fill(footprint);
            // Prints alternate 20 above and 20 below the row: with x -900 and step 150, the third
            // sits at (-600, 20).
            footprint.rectTransform.anchoredPosition = new Vector2(x + i * step, i % 2 == 0 ? 20f : -20f);
            // Each print starts inactive and is kept in footprintList in creation order.
            footprint.gameObject.SetActive(false);
            group.footprintList.Add(footprint);
        }
        return group;
    }

    static UISettingMenu SettingMenu()
    {
        UISettingMenu settings = Add<UISettingMenu>(UIObj("SettingMenu"));
        Add<Canvas>(settings.gameObject);
        settings.rectTransform = (RectTransform)settings.transform;
        Transform t = settings.transform;
        // Each handler plays the menu sound itself.
        settings.musicButton = UIButton<UISettingButton>("Music", t, settings.OnMusicButtonClicked, "Music", false);
        settings.sfxButton = UIButton<UISettingButton>("SFX", t, settings.OnSFXButtonClicked, "SFX", false);
        settings.colorblindButton = UIButton<UISettingButton>("ColorBlind", t, settings.OnColorBlindButtonClicked, "ColorBlind", false);
        // The nine buttons in the order listed; Facebook and Twitter carry no label.
        settings.buttons = new UIButton[]
        {
            settings.musicButton, settings.sfxButton, settings.colorblindButton,
            UIButton<UIButton>("Language", t, settings.OnLanguageButtonClicked, "Language", false),
            UIButton<UIButton>("Rate", t, settings.OnRateButtonClicked, "Rate", false),
            UIButton<UIButton>("Facebook", t, settings.OnFacebookButtonClicked, null, false),
            UIButton<UIButton>("Twitter", t, settings.OnTwitterButtonClicked, null, false),
            UIButton<UIButton>("Support", t, settings.OnCustomerSupportButtonClicked, "Support", false),
            UIButton<UIButton>("Close", t, settings.OnCloseButtonClicked, "Close", false),
        };
        return Fill(settings);
    }

    /// <summary>The preview frame, placed and sized for the screen's aspect ratio.</summary>
    static void RatioElement(Transform parent)
    {
        // The frame is a child of the level menu passed in, with its base and target pairs set
        // here.
        GameObject go = UIObj("PreviewFrame", parent);
        UIRatioRectTransform ratio = Add<UIRatioRectTransform>(go);
        ratio.rectTransform = (RectTransform)go.transform;
        ratio.positioning = Add<UIRatioPositioning>(go);
        ratio.positioning.rectTrans = ratio.rectTransform;
        ratio.positioning.basePostion = new Vector2(0f, 100f);
        ratio.positioning.targetPosition = new Vector2(0f, 160f);
        ratio.scaling = Add<UIRatioScaling>(go);
        ratio.scaling.rectTrans = ratio.rectTransform;
        ratio.scaling.baseRatio = new Vector2(960f, 540f);
        ratio.scaling.targetRatio = new Vector2(1080f, 608f);
    }
}
