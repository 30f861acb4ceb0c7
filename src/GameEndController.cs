/*
 * Runs the end-of-game sequence when the state becomes GameEnd. After one second, a win moves both
 * characters to a point set by the result. A screenshot is then taken, loaded and handed to the
 * end menu before the menu is shown. Leaving GameEnd stops the sequence, and a win also triggers
 * the review check.
 */
using UnityEngine;
using System.Collections;

public class GameEndController : Controller {

    public GameEndMenuController menuController;

    public CharacterObj characterLeft;
    public CharacterObj characterRight;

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
            StopAllCoroutines();
        }
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        if (newState == GameState.GameEnd)
        {
            StartCoroutine(GameEndRoutine());

            if (GameData.isLastGameWin)
            {
                ReviewController.CheckReview();
            }
        }
    }

    private IEnumerator GameEndRoutine()
    {
        yield return new WaitForSeconds(1f);

        if (GameData.isLastGameWin)
        {
            Vector2 endPos = new Vector2(0f, 0f);
            float actualScreenWidth = 1580;
            // Maps lastGameResult from 0..100 across a 1580-wide span centred on 0: 0 gives -790,
            // 50 gives 0 and 100 gives 790.
            endPos.x = actualScreenWidth * GameData.lastGameResult / 100 - actualScreenWidth / 2;
            characterLeft.GameEndMove(endPos);
            characterRight.GameEndMove(endPos);

            yield return new WaitForSeconds(3f);
        }

        ScreenshotController.instance.TakeScreenshot("5");

        yield return StartCoroutine(ScreenshotController.instance.LoadScreenshotRoutine("5", (Sprite sprite) =>
        {
            menuController.SetScreenshot(sprite);
        }));
        
        menuController.Show();
    }
}
