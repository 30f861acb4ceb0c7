/*
 * Tints the camera background and slides the camera sideways with DOTween for screen transitions,
 * starting from the current chapter's background colour when a LevelController exists.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    public Camera camera;

    private Vector3 originalPos;

    void Awake()
    {
        originalPos = transform.position;
    }

    private void Start()
    {
        if(LevelController.instance != null)
        {
            SetColor(LevelController.instance.GetCurrentChapter().bgColor);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetColor(Color color, float time = 0f)
    {
        camera.DOColor(color, time);
    }

    public void Show(Side fromSide, float time = 0f)
    {
        // Showing from Left starts at x = 1920 and showing from Right at -1920, then the camera
        // slides to 0.
        transform.position = new Vector3((fromSide == Side.Left) ? 1920f : -1920f, originalPos.y, originalPos.z);
        transform.DOLocalMoveX(0, time);
    }

    public void Hide(Side toSide, float time = 0f)
    {
        transform.DOLocalMoveX((toSide == Side.Left) ? 1920f : -1920f, time);
    }
}
