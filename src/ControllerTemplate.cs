/*
 * Subclass of Controller whose init, finish and before/after game-state hooks all have empty
 * bodies, so it adds no behaviour.
 */
using UnityEngine;

public class ControllerTemplate : Controller
{

    #region Game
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
    #endregion
}
