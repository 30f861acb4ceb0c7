/*
 * Tweens a mask's size with DOTween as a screen transition. ZoomIn shrinks the mask from full
 * cover to zero, and ZoomOut grows it back and then hides the canvas. Both return the duration so
 * callers can wait for it.
 */
using UnityEngine;
using DG.Tweening;

public class UITransition : MonoBehaviour
{
    public Canvas canvas;
    public RectTransform rectTrans_mask;
    Vector2 zoomOutSize;
    public float zoomTime = 0.3f;

    private void Start()
    {
        // The distance to (960, 960) is about 1357.6, so the mask grows to about 2715 units
        // square, which covers a 1920 by 1920 area around its centre.
        float radius = Vector2.Distance(new Vector2(960f, 960f), Vector2.zero);
        zoomOutSize = new Vector2(radius * 2, radius * 2);//完全覆盖当前画布所需的最小面积
        Open();
    }
    public void Close()
    {
        rectTrans_mask.sizeDelta = Vector2.zero;
    }

    public void Open()
    {
        rectTrans_mask.sizeDelta = zoomOutSize;
    }
    public float ZoomIn()
    {
        Open();
        canvas.enabled = true;
        rectTrans_mask.DOSizeDelta(Vector2.zero, zoomTime).SetEase(Ease.OutCubic);
        return zoomTime;
    }
    public float ZoomOut()
    {
        Close();
        canvas.enabled = true;
        rectTrans_mask.DOSizeDelta(zoomOutSize, zoomTime).SetEase(Ease.InCubic).OnComplete(new TweenCallback(() =>
        {
            canvas.enabled = false;
        }));
        return zoomTime;
    }
}
