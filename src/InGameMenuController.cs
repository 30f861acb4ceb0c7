/*
 * Runs the in-game overlay. On entering InGame it plays the transition's ZoomOut, recolours the
 * pause menu buttons with the current chapter and enables the canvas. The pause button is shown,
 * then hidden with an argument of 2. SetPause slides the pause menu to y -540 over a half-dimmed
 * background. When unpausing it slides the menu to y 400 and fades the background out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InGameMenuController : MenuController
{
    public RectTransform rectTrans_pasueMenu;
    public Image image_pauseBG;
    public UIPauseButton pauseButton;
    public UIButton resumeButton;
    public UIButton levelButton;
    public UIButton restartButton;
    
    public UITransition uiTransition;

    protected override void Init()
    {
    }

    protected override void Finished()
    {
    }
    
    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if(oldState == GameState.InGame)
        {
            Hide();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if(newState == GameState.InGame)
        {
            uiTransition.ZoomOut();

            Show();
        }
    }

    public override void Show()
    {
        UpdateUI();

        SetActive(true);
        
        pauseButton.Show();
        pauseButton.Hide(2f);
    }

    public override void Hide()
    {
        SetActive(false);
    }

    public void SetPause(bool isSet)
    {
        if(isSet)
        {
            // The background is enabled before it fades in, so the fade is visible.
            image_pauseBG.enabled = true;
            image_pauseBG.DOFade(0.5f, 0.3f);

            rectTrans_pasueMenu.DOAnchorPosY(-540f, 0.3f);

            pauseButton.Show();
        }
        else
        {
            image_pauseBG.DOFade(0f, 0.3f).OnComplete(delegate
            {
                // The background is disabled only after the fade completes, so it stops drawing
                // once it is transparent.
                image_pauseBG.enabled = false;
            });

            rectTrans_pasueMenu.DOAnchorPosY(400f, 0.3f);

            pauseButton.Hide(1f);
        }
    }
    
    private void UpdateUI()
    {
        // Reads the current chapter on each show, so the buttons match whichever chapter is being
        // played.
        Chapter cur_chapter = LevelController.instance.GetCurrentChapter();

        resumeButton.SetColor(cur_chapter);
        levelButton.SetColor(cur_chapter);
        restartButton.SetColor(cur_chapter);
    }

    private void ShowPauseBar()
    {
    }
}
