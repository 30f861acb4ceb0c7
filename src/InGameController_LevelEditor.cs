/*
 * Runs trial play inside the level editor. Update does nothing until RestartGame sets isInGame;
 * LevelEditorController.StartTrial reaches RestartGame through OnRestartButtonClicked. While a
 * trial runs, each frame hands the two stored speeds to the characters and then shrinks them.
 * Escape, Win and Lose all end the trial through FinishGame, which zeroes the speeds, stops the
 * characters and calls back into the editor's StopTrial.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InGameController_LevelEditor : InGameController
{

    #region Variables

    public LevelEditorController editorController;
    private Vector3 leftOriginalPos;
    private Vector3 rightOriginalPos;
    private bool isInGame;

    #endregion

    #region MonoBehaviour

    protected new void Start()
    {
        base.Start();
        leftOriginalPos = characterLeft.transform.position;
        rightOriginalPos = characterRight.transform.position;
    }

    protected new void Update()
    {
        if (!isInGame)
            return;

        characterLeft.SetSpeed(leftSpeed);
        // The speed moves toward zero by a fraction of 3 × deltaTime each frame. At 60 fps that
        // fraction is about 0.05, so a speed of (10, 0) becomes (9.5, 0) on the next frame.
        leftSpeed = Vector2.Lerp(leftSpeed, Vector2.zero, 3f * Time.deltaTime);
        characterRight.SetSpeed(rightSpeed);
        rightSpeed = Vector2.Lerp(rightSpeed, Vector2.zero, 3f * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            FinishGame();
        }
    }

    #endregion

    #region UI callbacks

    public void OnRetryButtonClicked()
    {
        GameController.ChangeScene(GameController.currentScene);
    }

    public void OnRestartButtonClicked()
    {
        RestartGame();
    }

    #endregion

    #region Override

    public override void Win()
    {
        FinishGame();
    }

    public override void Lose(CharacterObj failedCharacter)
    {
        FinishGame();
    }

    #endregion

    #region Main methods

    private void StartGame()
    {
    }

    private void FinishGame()
    {
        // This guard lets Escape, Win and Lose overlap without harm: only the first call after a
        // restart stops the characters and calls StopTrial.
        if (!isInGame)
            return;
        leftSpeed = rightSpeed = Vector2.zero;
        characterLeft.ResetSpeed();
        characterRight.ResetSpeed();
        editorController.StopTrial();
        isInGame = false;
    }

    private void RestartGame()
    {
        isInGame = true;
        characterRight.GetComponent<Collider2D>().enabled = true;
        characterLeft.GetComponent<Collider2D>().enabled = true;
        characterLeft.ResetSpeed();
        characterRight.ResetSpeed();
        leftSpeed = rightSpeed = Vector2.zero;
        
    }


    #endregion
}
