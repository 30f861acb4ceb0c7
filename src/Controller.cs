/*
 * Base for scene controllers: Start subscribes to the game-state change events before calling
 * Init, and OnDestroy unsubscribes before calling Finished, so subclasses get state callbacks
 * while they exist.
 */
using UnityEngine;

public abstract class Controller : MonoBehaviour
{
    protected void Start()
    {
        AddListener();
        Init();
    }

    protected void OnDestroy()
    {
        RemoveListener();
        Finished();
    }

    protected abstract void Init();
    protected abstract void Finished();

    /// <summary>
    /// Overrides that skip the base call lose the game-state callbacks.
    /// </summary>
    protected virtual void AddListener()
    {
        GameController.onGameStateChangedBefore += OnGameStateChangedBefore;
        GameController.onGameStateChangedAfter += OnGameStateChangedAfter;
    }

    protected virtual void RemoveListener()
    {
        GameController.onGameStateChangedBefore -= OnGameStateChangedBefore;
        GameController.onGameStateChangedAfter -= OnGameStateChangedAfter;
    }

    protected abstract void OnGameStateChangedBefore(GameState oldState, GameState newState);
    protected abstract void OnGameStateChangedAfter(GameState oldState, GameState newState);
}
