/*
 * Shows the end-of-game screen when the state enters GameEnd and hides it when leaving. Show takes
 * colours from the current chapter and reads the outcome from GameData. A win shows lastGameResult
 * as the left percentage and the rest of 100 as the right. A loss blanks both and shows FAIL.
 * Retry returns to LevelMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameEndMenuController : MenuController
{
    public Text label_result;

    public Text text_resultLeft;
    public Text text_resultRight;

    public UIButton[] buttons;

    public Image image_screenshot;

    protected override void Init()
    {
    }

    protected override void Finished()
    {
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        if (oldState == GameState.GameEnd)
        {
            Hide();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if (newState == GameState.GameEnd)
        {
            // Alpha is set to 0 before Show, so its 0.3-second fade starts from fully transparent.
            canvasGroup.alpha = 0f;
            Show();
        }
    }

    public override void Show()
    {
        // Hide disables the canvas, so Show enables it again for the next game's end.
        SetActive(true);

        Color mainColor = LevelController.instance.GetCurrentChapter().environmentColor;

        label_result.color = LevelController.instance.GetCurrentChapter().bgColor;
        text_resultLeft.color = text_resultRight.color = mainColor;

        canvasGroup.DOFade(1f, 0.3f).SetEase(Ease.Linear);

        if (GameData.isLastGameWin)
        {
            text_resultLeft.text = GameData.lastGameResult.ToString() + "%";
            // The two sides always add up to 100: a result of 70 shows "70%" on the left and "30%"
            // on the right.
            text_resultRight.text = (100 - GameData.lastGameResult).ToString() + "%";

            label_result.text = "RESULT";
        }
        else
        {
            text_resultLeft.text = string.Empty;
            text_resultRight.text = string.Empty;

            label_result.text = "FAIL";
        }

        foreach(UIButton button in buttons)
        {
            button.SetIconColor(mainColor);
        }
    }

    public override void Hide()
    {
        SetActive(false);
    }

    public void OnRetryButtonClicked()
    {
        GameController.ChangeState(GameState.LevelMenu);
    }

    public void SetScreenshot(Sprite sprite)
    {
        image_screenshot.sprite = sprite;
    }
}
