/*
 * Runs one level of play. Stick events from InputHandler become buffered speeds that Update
 * applies to the left and right characters and then lets decay. A one-stick countdown can trigger
 * a timeout loss, and the controller also handles pause, restart, quit, win and lose. StartGame,
 * SetGameActive and Reset switch the characters, input and environment on or off together. A win
 * or loss runs FinishGameRoutine, which covers the screen with blackEnd, then either saves the
 * result and moves to GameEnd or respawns both characters beside a dead mark. isStartedGame and
 * isPausedGame gate per-frame work through canInput.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameController : Controller
{
    public static InGameController instance;

	public LevelController levelController;
    public CameraController cameraController;
    public EnvironmentController environmentController;
    
    public InGameMenuController menuController;

    public CharacterObj characterLeft;
    public CharacterObj characterRight;
    
    public BlackEndObj blackEnd;

    public UIScreenShadow screenShadow;

    public Transform deadMarkParent;

    /// <summary>
    /// Buffered per-side velocities: stick events pull them toward the stick direction, and Update
    /// applies them and then decays them toward zero.
    /// </summary>
    protected Vector2 leftSpeed;
    protected Vector2 rightSpeed;

    private float moveSpeed;

    private bool isStartedGame = false;
    private bool isPausedGame = false;

    private List<DeadMarkObj> deadMarkList;

    /// <summary>
    /// Set when play becomes active. The first stick event after that calls
    /// StartAllEnvironment(true) and clears the flag, so that start waits for the player's first
    /// move.
    /// </summary>
    private bool isPendingStartDangerEnvironment = false;

    /// <summary>
    /// Seconds a lone stick may be held before the danger phase begins; timeOutTime is how many
    /// further seconds pass before the timeout loss. With both at 1.0, a countdown of 1.5 gives a
    /// ratio of 0.5, and 2.1 gives 1.1, which loses.
    /// </summary>
    public float timeOutReadyTime = 1.0f;
    public float timeOutTime = 1.0f;

    /// <summary>
    /// True only while play has started and is not paused. Update, focus loss and the countdown
    /// handler all stop when it is false.
    /// </summary>
    private bool canInput
    {
        get { return isStartedGame && !isPausedGame; }
    }

    protected void Update()
    {
        // Escape is checked before the canInput guard so it can still resume while paused, but not
        // once a restart or quit has stopped the game; the return stops the same key press from
        // pausing again further down.
        if( Input.GetKeyDown(KeyCode.Escape) && isPausedGame && isStartedGame )
        {
            OnPauseResumeButtonClicked();
            return;
        }

        if(!canInput)
            return;

        // The buffered speed is applied first and then decayed with a Lerp factor of 3*deltaTime.
        // At 60 fps that is 0.05, so with no stick input the speed keeps 95% of itself each frame
        // and mostly fades out within a second.
        characterLeft.SetSpeed(leftSpeed);
        leftSpeed = Vector2.Lerp(leftSpeed, Vector2.zero, 3.0f * Time.deltaTime);
        
        characterRight.SetSpeed(rightSpeed);
        rightSpeed = Vector2.Lerp(rightSpeed, Vector2.zero, 3.0f * Time.deltaTime);

        // Counts only started, unpaused play. StartGame, RestartRoutine and a lost life reset it
        // to zero.
        GameData.lastGameTime += Time.deltaTime;

        if( Input.GetKeyDown(KeyCode.Escape) && !isPausedGame )
        {
            OnPauseButtonClicked();
        }
    }

    /// <summary>
    /// Losing focus during active play pauses the game. Regaining focus does not resume it; the
    /// player has to press resume or Escape.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if(!canInput)
            return;

        if(isFocus)
            return;

        OnPauseButtonClicked();
    }

    /// <summary>
    /// Registers this as the static instance and reads the movement scale from GameConfig once,
    /// here.
    /// </summary>
    protected override void Init()
    {
        instance = this;
        leftSpeed = rightSpeed = Vector2.zero;

        moveSpeed = GameConfig.instance.characterMoveSpeed;

        deadMarkList = new List<DeadMarkObj>();
    }

    protected override void Finished()
    {
    }
    
    protected override void AddListener()
    {
        base.AddListener();
        // Every handler added here is removed in RemoveListener. The two lists have to stay
        // matched, or the static InputHandler events keep calling into this controller.
        InputHandler.onLeftStickMoved += OnLeftStickMoved;
        InputHandler.onRightStickMoved += OnRightStickMoved;
        InputHandler.onInputCountStart += OnInputCountStart;
        InputHandler.onInputCountTimeUpdate += OnInputCountTimeUpdate;
        InputHandler.onInputCountEnd += OnInputCountEnd;

        InputHandler.onShowHint += OnShowHint;
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();
        InputHandler.onLeftStickMoved -= OnLeftStickMoved;
        InputHandler.onRightStickMoved -= OnRightStickMoved;
        InputHandler.onInputCountStart -= OnInputCountStart;
        InputHandler.onInputCountTimeUpdate -= OnInputCountTimeUpdate;
        InputHandler.onInputCountEnd -= OnInputCountEnd;
        
        InputHandler.onShowHint -= OnShowHint;
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        // Leaving play removes all dead marks. When the game goes to the level menu or the end
        // screen, the right camera side is also hidden at once (duration 0).
        if( oldState == GameState.InGame )
        {
            ClearDeadMark();
            
            if( newState == GameState.LevelMenu || newState == GameState.GameEnd )
            {
                cameraController.Hide(Side.Right, 0.0f);
            }
        }
        
        // Entering play opens blackEnd and deactivates it, so the level starts uncovered even if a
        // previous routine left it closed.
        if( newState == GameState.InGame )
        {
            blackEnd.Open();
            blackEnd.SetActive(false);
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        // StartGame runs in the after-hook, once the state change is complete, while the blackEnd
        // cleanup for entering play happens in the before-hook.
        if( newState == GameState.InGame )
        {
            Debug.Log("StartGame");
            StartGame();
        }
        
        if(oldState == GameState.InGame)
        {
            blackEnd.Open();
            blackEnd.SetActive(false);
        }
    }

    /// <summary>
    /// Character speeds are set to zero at once because Update stops applying them while paused.
    /// leftSpeed and rightSpeed keep their values, so they are applied again on the first frame
    /// after resume. Disabling InputHandler hides and blocks the stick canvas during the pause
    /// menu.
    /// </summary>
    public void OnPauseButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        Debug.Log("OnPauseButtonClicked");
        isPausedGame = true;

        menuController.SetPause(isPausedGame);

        characterLeft.SetSpeed(Vector2.zero);
        characterRight.SetSpeed(Vector2.zero);

        InputHandler.SetEnable(false);
        environmentController.PauseAllEnvironment();

        AnalyticsController.ReportEvent("Game", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Pause");
        AnalyticsController.ReportEvent("Game", "Pause", "", "");
    }

    public void OnRetryButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        // Reloads the current scene through GameController instead of resetting objects in place.
        GameController.ChangeScene(GameController.currentScene);
    }

    public void OnRestartButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
    }

    /// <summary>
    /// Undoes OnPauseButtonClicked: it unpauses, re-enables the sticks and resumes the environment.
    /// Update's canInput check passes again from the next frame.
    /// </summary>
    public void OnPauseResumeButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        isPausedGame = false;
        menuController.SetPause(isPausedGame);
        InputHandler.SetEnable(true);

        environmentController.ResumeAllEnvironment();

        AnalyticsController.ReportEvent("Game Pause", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Resume");
        AnalyticsController.ReportEvent("Game Pause", "Resume", "", "");
    }

    public void OnPauseRestartButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        // The coroutine is started by its name as a string, so RestartRoutine, like
        // QuitGameRoutine below, must keep that exact method name.
        StartCoroutine("RestartRoutine");

        AnalyticsController.ReportEvent("Game Pause", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Restart");
        AnalyticsController.ReportEvent("Game Pause", "Restart", "", "");
    }

    public void OnPauseLevelButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        StartCoroutine("QuitGameRoutine");

        AnalyticsController.ReportEvent("Game Pause", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Quit");
        AnalyticsController.ReportEvent("Game Pause", "Quit", "", "");
    }

    public virtual void Win()
    {
        // Marks the win on both characters. FinishGame then starts the covering and saving
        // sequence.
        characterLeft.SetGameEnd(true);
        characterRight.SetGameEnd(true);
        FinishGame(true);

        AudioController.instance.PlayBGM(BGMType.Success);
        
        AnalyticsController.ReportEvent("Game", "Chapter"+LevelController.instance.GetCurrentChapter().id, "Level" + LevelController.instance.GetCurrentLevelIndex(), "Win");
        AnalyticsController.ReportEvent("Game", "Win", "", "");
    }

    public virtual void Lose( CharacterObj failedCharacter)
    {
        characterLeft.SetGameEnd(false);
        characterRight.SetGameEnd(false);
        // failedCharacter is the character the loss animation zooms in on and where the dead mark
        // is left. FinishGameRoutine dereferences it on this path, so callers pass a character.
        FinishGame(false, failedCharacter);

        AudioController.instance.PlayInGameSFX(SFXType_InGame.Fail);

        AnalyticsController.ReportEvent("Game", "Chapter"+LevelController.instance.GetCurrentChapter().id, "Level" + LevelController.instance.GetCurrentLevelIndex(), "Lose");
        AnalyticsController.ReportEvent("Game", "Lose", "", "");
    }

    /// <summary>
    /// The callback runs only after PreLoadGameRoutine has placed the characters and set up the
    /// environment, two frames later.
    /// </summary>
    public void PreLoadGame(System.Action onPreLoadFinished)
    {
        StartCoroutine("PreLoadGameRoutine", onPreLoadFinished);
    }
    
    /// <summary>
    /// Lets other code drop the buffered speed of one character. Any object that is neither
    /// character is ignored.
    /// </summary>
    public void ResetSpeed(CharacterObj characterObj)
    {
        if(characterObj == characterLeft)
        {
            leftSpeed = Vector2.zero;
        }
        else if(characterObj == characterRight)
        {
            rightSpeed = Vector2.zero;
        }
    }

    void OnLeftStickMoved(Vector2 direction)
    {
        // Both sticks share this one flag, so whichever stick moves first after activation
        // triggers the full environment start.
        if( isPendingStartDangerEnvironment )
        {
            environmentController.StartAllEnvironment(true);
            isPendingStartDangerEnvironment = false;
        }
        // Each event moves the buffered speed 80% of the way toward direction times moveSpeed.
        // With moveSpeed 2, a speed of zero and a direction of (1, 0), one event gives (1.6, 0)
        // and a second gives (1.92, 0).
        leftSpeed = Vector2.Lerp(leftSpeed, direction * moveSpeed, 0.8f);
    }

    void OnRightStickMoved(Vector2 direction)
    {
        if( isPendingStartDangerEnvironment )
        {
            environmentController.StartAllEnvironment(true);
            isPendingStartDangerEnvironment = false;
        }
        rightSpeed = Vector2.Lerp(rightSpeed, direction * moveSpeed, 0.8f);
    }

    void OnInputFailed()
    {
    }

    void OnInputCountStart()
    {
    }

    /// <summary>
    /// side is the side whose stick is still pressed, as InputHandler reports it. Below
    /// timeOutReadyTime nothing happens. Above it, the ratio of (time minus ready time) to
    /// timeOutTime tints the background; once the ratio passes 1, both die positions are stored and
    /// the character on the other side loses.
    /// </summary>
    void OnInputCountTimeUpdate(Side side, float time)
    {
        if(!canInput)
            return;

        if(time <= timeOutReadyTime)
        {
            return;
        }

        environmentController.UpdateBGColor((time - timeOutReadyTime) / timeOutTime);
        if( (time - timeOutReadyTime) / timeOutTime > 1.0f)
        {
            characterRight.SetDiePosition(characterRight.position);
            characterLeft.SetDiePosition(characterLeft.position);

            GameData.numDieAlone ++;

            // The character not being moved is the one that failed: a countdown reported for
            // Side.Right fails characterLeft. Lose starts FinishGameRoutine, which runs up to its
            // first yield at once and sets isStartedGame false there, so canInput blocks further
            // countdown updates.
            Lose( side == Side.Right ? characterLeft : characterRight);
            
            AnalyticsController.ReportEvent("Game", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Timeout");
            AnalyticsController.ReportEvent("Game", "Timeout", "", "");
        }
        else
        {
            // Below the limit, both characters are shown dying together, whichever side is idle.
            characterLeft.SetDying(true);
            characterRight.SetDying(true);
        }
    }

    /// <summary>
    /// Fired when both sticks are pressed or both released again. It removes the dying look and
    /// fades the background back over 0.3 seconds; the Unity null check skips the fade when
    /// environmentController is missing or destroyed.
    /// </summary>
    void OnInputCountEnd()
    {
        characterLeft.SetDying(false);
        characterRight.SetDying(false);
        
        if(environmentController)
        {
            environmentController.ResetBGColor(0.3f);
        }
    }

    /// <summary>
    /// Both characters sleep while the idle hint is shown and wake when InputHandler stops it.
    /// </summary>
    void OnShowHint(bool isShow)
    {
        characterLeft.SetSleep(isShow);
        characterRight.SetSleep(isShow);
    }

    void OnSetUpEnvironmentFinished()
    {
        StartGame();
    }

    void StartGame()
    {
        // The right camera side is shown instantly only when arriving from no state or from a
        // menu. Other previous states leave the camera as it is.
        if( GameController.previousState == GameState.None || GameController.previousState == GameState.LevelMenu || GameController.previousState == GameState.ChapterMenu)
        {
            cameraController.Show(Side.Right, 0.0f);
        }
        // Stick colours use the same chapter or colour-blind choice as the character colours in
        // PreLoadGameRoutine, so each stick matches its character.
        InputHandler.SetColor(!GameData.isColorBlind ? levelController.GetCurrentChapter().characterColorLeft : Constants.colorBlind_characterColorLeft, !GameData.isColorBlind? levelController.GetCurrentChapter().characterColorRight : Constants.colorBlind_characterColorRight);
        isStartedGame = true;
        SetGameActive( true );
        GameData.didInGame = true;

        // The tutorial hint keeps appearing until the first win, since FinishGameRoutine sets
        // didFirstPlay only on a win.
        if( !GameData.didFirstPlay )
        {
            InputHandler.ShowTutorial();
        }

        GameData.lastGameTime = 0.0f;
        
        if(AudioController.instance)
        {
            AudioController.instance.PlayBGM( BGMType.InGame, 0.3f);
        }

        AnalyticsController.ReportEvent("Game", "Start", "", "");
        AnalyticsController.ReportEvent("Game", "Chapter"+levelController.GetCurrentChapter().id, "Level" + levelController.GetCurrentLevelIndex(), "Start");
    }

    void FinishGame(bool isWin, CharacterObj failedCharacter = null)
    {
        StartCoroutine(FinishGameRoutine(isWin, failedCharacter));
    }

    /// <summary>
    /// Leaves play for good: unlike Reset alone, it also clears isStartedGame and didInGame and
    /// leaves input disabled.
    /// </summary>
    void EndGame()
    {
        isStartedGame = false;
        Reset();
        InputHandler.SetEnable(false);
        InputHandler.Reset();
        GameData.didInGame = false;
    }

    /// <summary>
    /// The single switch for play, toggling both characters, the input canvas and isStartedGame
    /// together. Activating starts the environment with false and defers the start with true to the
    /// first stick move. Deactivating stops the environment and clears every stored speed.
    /// </summary>
    void SetGameActive( bool isActive )
    {
        characterLeft.SetActive( isActive );
        characterRight.SetActive( isActive );

        InputHandler.SetEnable( isActive );

        isStartedGame = isActive;
        Debug.Log("SetGameActive: " + isActive);
        if(isActive)
        {
            environmentController.StartAllEnvironment(false);
            isPendingStartDangerEnvironment = true;
        }
        else
        {
            environmentController.StopAllEnvironment();
            leftSpeed = rightSpeed = Vector2.zero;
            characterLeft.ResetSpeed();
            characterRight.ResetSpeed();
        }
    }

    /// <summary>
    /// Returns to an unpaused state with both characters reset and hidden. It does not change
    /// isStartedGame; callers here either call SetGameActive(true) afterwards or are EndGame
    /// itself.
    /// </summary>
    void Reset()
    {
        isPausedGame = false;
        menuController.SetPause(isPausedGame);
        leftSpeed = rightSpeed = Vector2.zero;
        characterLeft.Reset();
        characterRight.Reset();
        characterLeft.SetActive(false);
        characterRight.SetActive(false);
        
        environmentController.ResetAllEnvironment();
    }

    /// <summary>
    /// Moves both characters back to the level's start positions over blackEnd.zoomTime.
    /// </summary>
    void ResetCharacter()
    {
        Level level = levelController.GetCurrentLevel();
        characterLeft.MoveTo(level.leftPos, blackEnd.zoomTime);
        characterRight.MoveTo(level.rightPos, blackEnd.zoomTime);
    }

    /// <summary>
    /// Captures the final positions and both characters' footprint lists in one Result.
    /// LevelController writes it to the per-level file, replacing any earlier file.
    /// </summary>
    void SaveResult()
    {
        Result result = new Result();

        result.chapterID = levelController.GetCurrentChapter().id;
        result.levelIndex = levelController.GetCurrentLevelIndex();
        result.characterPos_left = characterLeft.position;
        result.characterPos_right = characterRight.position;

        result.footprintList.AddRange(characterLeft.GetAllFootprintInfo());
        result.footprintList.AddRange(characterRight.GetAllFootprintInfo());

        levelController.SaveResult(result);
    }

    /// <summary>
    /// Dead marks come from the object pool and are killed here on a win or when leaving play. The
    /// list is cleared afterwards so no mark is killed twice.
    /// </summary>
    void ClearDeadMark()
    {
        foreach(DeadMarkObj deadMark in deadMarkList)
        {
            deadMark.Kill();
        }
            
        deadMarkList.Clear();
    }
    
    /// <summary>
    /// The first yield delays setup by one frame. The characters are then reset, placed, scaled and
    /// coloured for the current level and the environment is set up, and one more frame passes
    /// before the callback.
    /// </summary>
    IEnumerator PreLoadGameRoutine(System.Action onPreLoadFinished)
    {
        yield return null;
        Chapter chapter = levelController.GetCurrentChapter();
        Level level = levelController.GetCurrentLevel();
        
        characterLeft.Reset();
        characterRight.Reset();

        characterLeft.SetPosition(level.leftPos);
        characterRight.SetPosition(level.rightPos);

        characterLeft.SetScale(level.leftScale);
        characterRight.SetScale(level.rightScale);

        characterLeft.SetColor(!GameData.isColorBlind ? chapter.characterColorLeft : Constants.colorBlind_characterColorLeft);
        characterRight.SetColor(!GameData.isColorBlind ? chapter.characterColorRight : Constants.colorBlind_characterColorRight);

        environmentController.SetUpEnvironment(chapter, level, false, false);

        yield return null;
        
        if(onPreLoadFinished != null)
        {
            onPreLoadFinished();
        }
    }

    /// <summary>
    /// Input is disabled and the sticks reset first, so no stick event arrives during the
    /// transition. Once the screen has closed and 0.5 seconds more have passed, Reset and
    /// ResetCharacter run while it is covered. The background is reset instantly as the screen
    /// zooms out, and play resumes when the zoom-out time has passed.
    /// </summary>
    IEnumerator RestartRoutine()
    {
        InputHandler.SetEnable(false);
        InputHandler.Reset();

        SetGameActive(false);

        blackEnd.SetActive(true);

        float time = blackEnd.ZoomClose(true, 0.5f);
        yield return new WaitForSeconds(time + 0.5f);

        Reset();

        ResetCharacter();

        time = blackEnd.ZoomOut();
        environmentController.ResetBGColor(0.0f);
        yield return new WaitForSeconds(time);
        
        SetGameActive(true);
        GameData.lastGameTime = 0.0f;
    }

    /// <summary>
    /// Same covering sequence as RestartRoutine, but instead of respawning it ends the game and
    /// switches to the level menu.
    /// </summary>
    IEnumerator QuitGameRoutine()
    {
        InputHandler.SetEnable(false);
        InputHandler.Reset();

        SetGameActive(false);
        blackEnd.SetActive(true);

        float time = blackEnd.ZoomClose(true, 0.5f);
        yield return new WaitForSeconds(time + 0.5f);

        EndGame();

        GameController.ChangeState(GameState.LevelMenu);
    }

    IEnumerator FinishGameRoutine(bool isWin, CharacterObj failedCharacter)
    {
        // The zoom scale is read before anything is reset, and both outcomes zoom using the left
        // character's scale.
        float scale = levelController.GetCurrentLevel().leftScale;
        InputHandler.SetEnable(false);
        InputHandler.Reset();

        SetGameActive(false);
        blackEnd.SetActive(true);

        if(isWin)
        {
            if( !GameData.didFirstPlay )
            {
                GameData.didFirstPlay = true;
            }
            ClearDeadMark();
            
            // Share of all footprints made by the left character, as a whole percent: 30 left and
            // 70 right give (int)(3000 / 100) = 30.
            int leftPercentage = (int)(characterLeft.numFootprint * 100.0f / (characterLeft.numFootprint + characterRight.numFootprint));
            // Inside the win branch isWin is always true, so this always stores leftPercentage.
            GameData.lastGameResult = isWin ? leftPercentage : - 1;
            
            GameData.SetGameResult(levelController.GetCurrentChapter().id , levelController.GetCurrentLevelIndex(), leftPercentage);
            
            // Win: zoom to the midpoint of the two characters and hold one extra second. Then
            // close fully and wait half a second before saving the result and changing to GameEnd.
            float time = blackEnd.ZoomIn((characterLeft.position + characterRight.position) / 2, scale);
            yield return new WaitForSeconds(time + 1.0f);

            time = blackEnd.ZoomClose(false);
            yield return new WaitForSeconds(time + 0.5f);

            SaveResult();
            EndGame();
            
			GameController.ChangeState(GameState.GameEnd);
        }
        else
        {
            // Loss: zoom to the failed character, then reset and respawn while the screen is
            // covered. The dead mark goes at the stored die position with the failed character's
            // scale and colour, and is kept in deadMarkList so a later win or leaving play removes
            // it.
            float time = blackEnd.ZoomIn(failedCharacter.position, scale);
            yield return new WaitForSeconds(time + 0.5f);
            
            Reset();
            ResetCharacter();
            
            environmentController.ResetBGColor(0.3f);
            
            time = blackEnd.ZoomOut();
            DeadMarkObj deadMark = ObjectPoolController.instance.GetDeadMark();
            deadMark.Init(failedCharacter.GetDiePosition(), failedCharacter.scale, failedCharacter.GetColor(), deadMarkParent);
            deadMarkList.Add(deadMark);

            yield return new WaitForSeconds(time);
            SetGameActive( true );
            GameData.lastGameTime = 0.0f;
        }

        yield return null;
    }
}
