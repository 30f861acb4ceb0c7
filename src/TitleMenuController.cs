/*
 * Runs the title screen. Init starts LaunchRoutine, which waits out the splash screen and one more
 * second, then reports an analytics event. It slides the title mask to x 392 over time_titleMask
 * and shows each opening footprint once the mask gets within distanceAhead of it. After 0.5
 * seconds it either starts the game at once or enables the start click and loops a fade on the
 * start text. StartGameRoutine fades the text, plays the start footprints, then changes state to
 * ChapterMenu. Hide slides the base left, then disables the canvas and the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TitleMenuController : MenuController
{
    public InGameController inGameController;

    public Text text_start;
    
    public RectTransform rectTrans_footprintRef;
    public UIFootprint footprintPrefab;

    public RectTransform rectTrans_titleMask;

    public UIFootprintGroup openingFootptintGroup;
    public UIFootprintGroup startGameFoorprintGroup;

    public float time_titleMask = 3f;
    public float distanceAhead = 40f;
    public float time_startGame = 1f;

    private bool canClickStart;
    /// <summary>
    /// Counts start clicks made before clicking is enabled, during the opening animation.
    /// </summary>
    private int numClickStart;

    protected override void Init()
    {
        StartCoroutine(LaunchRoutine());
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if(oldState == GameState.Title)
        {
            Hide();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        // 新しいゲームの状態がタイトル
        if(newState == GameState.Title)
        {
            Show();
        }
    }

    public override void Show()
    {
        isShowing = true;

        SetActive(true);
    }

    public override void Hide()
    {
        isShowing = false;

        rectTrans_base.DOAnchorPosX(-Helper.uiScreenWidth, 0.35f).OnComplete(delegate 
        {
            SetActive(false);
            // Deactivating the GameObject also stops any coroutines still running on it.
            gameObject.SetActive(false);
        });
    }

    public void Hide(Side toSide, float time = 0f)
    {
    }

    public void OnStartButtonClicked()
    {
        // Early clicks are only counted; once clicking is enabled, the flag is cleared before
        // starting so a second click cannot start the routine twice.
        if (!canClickStart)
        {
            numClickStart++;
        }
        else
        {
            canClickStart = false;

            // Started by name so it matches the name-based StopCoroutine calls; Unity's
            // StopCoroutine(string) stops only coroutines started by name.
            StartCoroutine("StartGameRoutine");
        }
    }

    private IEnumerator LaunchRoutine()
    {
        while (Application.isShowingSplashScreen)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        AnalyticsController.ReportEvent("Title Menu");

        rectTrans_titleMask.DOAnchorPosX(392f, time_titleMask).SetEase(Ease.Linear);

        // Runs each frame until every opening footprint has been shown and removed. Removing at i
        // shifts the next footprint into slot i, and that one is checked on a later frame.
        while (openingFootptintGroup.numFootprint > 0)
        {
            for(int i=0;i<openingFootptintGroup.numFootprint;i++)
            {
                Vector2 tempPos = openingFootptintGroup.GetFootprintAt(i).rectTransform.anchoredPosition;

                // A footprint is revealed once its x is below the mask x plus distanceAhead: with
                // the mask at 100 and distanceAhead 40, any footprint left of 140 appears.
                if (tempPos.x < rectTrans_titleMask.anchoredPosition.x + distanceAhead)
                {
                    openingFootptintGroup.GetFootprintAt(i).Show();

                    openingFootptintGroup.RemoveFootprintAt(i);
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        
        // More than 5 early clicks, for a player who has played before, skips waiting for a click.
        if(numClickStart > 5 && GameData.didFirstPlay)
        {
            StartCoroutine("StartGameRoutine");
        }
        else
        {
            canClickStart = true;
            StartCoroutine("StartTextFadeRoutine");
        }
    }

    private IEnumerator StartGameRoutine()
    {
        StopCoroutine("StartTextFadeRoutine");

        // Kills the running fade tweens on the text, so the fade-out is not overridden by the
        // loop's fade-in.
        text_start.DOKill();
        text_start.DOFade(0f, 0.6f);

        yield return new WaitForSeconds(0.5f);

        startGameFoorprintGroup.ShowAllFootprintWithAnimation(0.16f);

        yield return new WaitForSeconds(time_startGame);

        GameController.ChangeState(GameState.ChapterMenu);
    }

    private IEnumerator StartTextFadeRoutine()
    {
        yield return new WaitForSeconds(1f);

        // Loops until StopCoroutine: 1 second fading in, 1 second holding, 1 second fading out, 1
        // second holding.
        while (true)
        {
            text_start.DOFade(1f, 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2f);

            text_start.DOFade(0f, 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2f);
        }
    }
}
