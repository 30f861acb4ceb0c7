/*
 * Base for menu screens: each subclass implements Show and Hide. SetActive only switches the
 * canvas's enabled flag and leaves the GameObject active. Start hides Controller's Start with new
 * and calls it first. It then centres rectTrans_base's anchors and sizes it to the UI screen width
 * by 1080.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MenuController : Controller
{
    public CanvasGroup canvasGroup;
    public Canvas canvas;
    
    public bool isShowing;

    public RectTransform rectTransform;
    public RectTransform rectTrans_base;

    public abstract void Show();
    public abstract void Hide();

    public virtual void SetActive(bool isActive)
    {
        canvas.enabled = isActive;
    }

    protected new void Start()
    {
        base.Start();

        if(rectTrans_base)
        {
            rectTrans_base.anchorMax = new Vector2(0.5f, 0.5f);
            rectTrans_base.anchorMin = new Vector2(0.5f, 0.5f);

            rectTrans_base.sizeDelta = new Vector2(Helper.uiScreenWidth, 1080f);
        }
    }
}
