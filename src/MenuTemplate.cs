/*
 * Menu controller that overrides every abstract member and state hook of MenuController with an
 * empty body, so it reacts to no state change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuTemplate : MenuController
{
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
    
    public override void Show()
    {
    }

    public override void Hide()
    {
    }
}
