using UnityEngine;

/// <summary>
/// Level selection menu of the current chapter. It lists one entry per level, previews the selected
/// level with its saved result, and starts it.
/// </summary>
public class LevelMenuController : MenuController
{
    public LevelController levelController;
    public InGameController inGameController;
    public LevelPreview levelPreview;

    public UILevel[] uiLevels;
    public UILevelBox[] uiLevelBoxes;

    protected override void Init()
    {
        // UILevel.SetLevel adds a listener on every call, so each entry is wired once here.
        for(int i=0;i<uiLevels.Length;i++)
        {
            uiLevels[i].SetLevel(i, OnLevelClicked);
        }
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if (oldState == GameState.LevelMenu)
        {
            Hide();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if (newState == GameState.LevelMenu)
        {
            Show();
        }
    }

    /// <summary>
    /// Entries beyond the chapter's levels are hidden. The current level stays selected unless it
    /// is locked in this chapter, in which case the next unplayed level is.
    /// </summary>
    public override void Show()
    {
        isShowing = true;

        Chapter chapter = levelController.GetCurrentChapter();
        for(int i=0;i<uiLevels.Length;i++)
        {
            bool hasLevel = i < chapter.numLevel;
            uiLevels[i].gameObject.SetActive(hasLevel);
            uiLevelBoxes[i].gameObject.SetActive(hasLevel);
            if (hasLevel)
            {
                uiLevels[i].UpdateLevel(levelController.GetCurrentChapterIndex(), i, chapter);
                uiLevelBoxes[i].UpdateUI(chapter, i);
            }
        }

        OnLevelClicked(Mathf.Min(levelController.GetCurrentLevelIndex(), chapter.GetNextLevelIndex()));

        SetActive(true);
    }

    public override void Hide()
    {
        isShowing = false;
        SetActive(false);
    }

    /// <summary>
    /// Levels after the chapter's next unplayed level are locked and ignore the click.
    /// </summary>
    public void OnLevelClicked(int levelIndex)
    {
        Chapter chapter = levelController.GetCurrentChapter();
        if (levelIndex > chapter.GetNextLevelIndex())
        {
            return;
        }

        levelController.SetCurrentLevel(levelIndex);
        levelPreview.SetLevel(chapter, chapter.GetLevel(levelIndex));
        // A level that was never won has no result file, so only the level itself is shown.
        levelPreview.SetResult(levelController.GetCurrentLevelResult(), true);
    }

    public void OnPlayButtonClicked()
    {
        inGameController.PreLoadGame(() =>
        {
            GameController.ChangeState(GameState.InGame);
        });
    }

    public void OnBackButtonClicked()
    {
        GameController.ChangeState(GameState.ChapterMenu);
    }
}
