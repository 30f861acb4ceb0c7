/*
 * Keeps the global game state in static fields and reports changes through two events: the before
 * event fires inside ChangeState, and the after event is raised from Update once the requested
 * delay has run out. A stack of earlier lastState values lets BackState walk back through the
 * history. Awake sets the target frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : Controller
{
    public static GameState currentState = GameState.Title;
    public static System.Action<GameState, GameState> onGameStateChangedBefore;
    public static System.Action<GameState, GameState> onGameStateChangedAfter;
    public static GameState lastState;
    public static GameState previousState;

    private static Stack<GameState> stateStack = new Stack<GameState>();
    private static float delayChangeStateTime = -1f;
    
    public GameState debugState;

    public static string currentScene => SceneManager.GetActiveScene().name;

    private void Awake()
    {
        Application.targetFrameRate = GameConfig.instance.targetFrameRate;
    }

    IEnumerator Start()
    {
        // Yielding a number waits one frame.
        yield return 2;
        if (!GameData.didFirstLaunch)
        {
            GameData.didFirstLaunch = true;
        }
    }

    private void Update()
    {
        // With a delay of 0 the after event fires on the next Update, because one frame's
        // deltaTime drives the timer below zero. If ChangeState is called again before then, only
        // one after event fires, carrying the newest states.
        if(delayChangeStateTime >= 0f) {
            delayChangeStateTime -= Time.deltaTime;
            if (delayChangeStateTime < 0f)
            {
                onGameStateChangedAfter(previousState, currentState);
            }
        }
    }

    protected override void Init()
    {
        
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        
    }



    /// <summary>
    /// From Title, ChangeState(LevelMenu) followed by ChangeState(InGame) leaves lastState as
    /// LevelMenu with Title on the stack; BackState(0) then goes to LevelMenu and pops Title into
    /// lastState.
    /// </summary>
    public static void ChangeState(GameState newState, float delay = 0f, bool isBack = false)
    {
        previousState = currentState;
        if(isBack == false)
        {
            stateStack.Push(lastState);
            lastState = currentState;
        }
        else
        {
            lastState = stateStack.Pop();
        }
        currentState = newState;
        if (onGameStateChangedBefore != null)
        {
            
            onGameStateChangedBefore(previousState, newState);
        }
        Debug.Log("onGameStateChanged " + previousState + " " + currentState + "  last: " + lastState);

        delayChangeStateTime = delay;
    }

    public static void BackState(float delay)
    { 
        ChangeState(lastState, delay, true);
    }

    /// <summary>
    /// Popping drops the current lastState, so the next BackState skips it; Pop throws on an empty
    /// stack.
    /// </summary>
    public static void RemoveTopState()
    {
        lastState = stateStack.Pop();
        Debug.Log("Remove Top " + lastState);
    }

    public static void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
