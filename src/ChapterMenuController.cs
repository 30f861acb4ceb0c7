/*
 * Drives the chapter selection screen. Init binds each UI chapter slot to the chapter with the
 * same index and passes OnChapterButtonClicked as its click handler. The state hooks hide the
 * screen when leaving ChapterMenu and show it on entering. Coming from Title, it also slides in
 * from the right. A click makes that chapter current, then changes state to LevelMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterMenuController : MenuController
{
    public LevelController levelController;
    public UIChapter[] uiChapters;

    protected override void Init()
    {
        // uiChapters must hold at least numChapter entries, or this indexing throws.
        for(int i=0;i<levelController.numChapter;i++)
        {
            uiChapters[i].SetChapter(i, levelController.GetChapter(i), OnChapterButtonClicked);
        }
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if (oldState == GameState.ChapterMenu)
        {
            Hide();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if (newState == GameState.ChapterMenu)
        {
            Show();

            if(oldState == GameState.Title)
            {
                FirstShow();
            }
        }
    }

    /// <summary>
    /// A chapter can be entered only while it is unlocked; this is checked again at every show.
    /// </summary>
    public override void Show()
    {
        isShowing = true;

        for(int i=0;i<levelController.numChapter;i++)
        {
            // Availability is refreshed from LevelController on each Show, so a chapter unlocked
            // during play is enabled on return.
            uiChapters[i].SetAvailable(levelController.IsChapterUnlocked(i), false, false);
        }

        SetActive(true);
    }

    public override void Hide()
    {
        isShowing = false;
        SetActive(false);
    }

    public void OnChapterButtonClicked(int chapterIndex)
    {
        // The chapter is made current before the state change, so the level menu entered next
        // already has it.
        levelController.SetCurrentChapter(chapterIndex);
        GameController.ChangeState(GameState.LevelMenu);
    }

    private void FirstShow()
    {
        // Runs after Show: it moves the base one UI screen width to the right, then tweens it back
        // to x 0 over 0.35 seconds.
        rectTrans_base.anchoredPosition = new Vector2(Helper.uiScreenWidth, 0f);
        SetActive(true);
        rectTrans_base.DOAnchorPosX(0f, 0.35f);
    }
}
