/*
 * Background controller for the level menu. Its hooks call Hide when leaving LevelMenu for Title
 * or InGame. They call Show when entering LevelMenu from Title, InGame or GameEnd. Any other
 * transition is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelMenuController_BG : MenuController
{
    protected override void Init()
    {
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if(oldState == GameState.LevelMenu)
        {
            if(newState == GameState.Title)
            {
                Hide();
            }
            else if(newState == GameState.InGame)
            {
                Hide();
            }
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if(newState == GameState.LevelMenu)
        {
            if(oldState == GameState.Title)
            {
                Show();
            }
            else if(oldState == GameState.InGame || oldState == GameState.GameEnd)
            {
                Show();
            }
        }
    }
    
    public override void Show()
    {
    }

    public override void Hide()
    {
    }

    protected virtual void OnHideFinished()
    {
    }
}
