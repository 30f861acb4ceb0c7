/*
 * Animates a mask transform's scale with DOTween around a chosen local position; each zoom method
 * returns its tween duration so callers can wait for it, and GetMaskSize supplies the open size.
 */
using UnityEngine;
using DG.Tweening;

public class BlackEndObj : MonoBehaviour {
    public Transform trans_mask;
    public Vector2 zoomInSize;
    public float zoomTime = 0.3f;

    private Vector2 bottomLeftCorner;

    void Start() {
        // Fixed reference corner for GetMaskSize; the object starts hidden until SetActive(true).
        bottomLeftCorner = new Vector2(-960, -960);
        SetActive(false);
    }

    public void SetActive(bool isSet) {
        gameObject.SetActive(isSet);
    }

    public void Close() {
        trans_mask.localScale = Vector2.zero;
    }

    public void Open() {
        trans_mask.localPosition = Vector2.zero;
        trans_mask.localScale = GetMaskSize(Vector2.zero);
    }

    public float ZoomIn(Vector3 position, float scale = 1f) {
        // The mask starts at the full size, then shrinks to zoomInSize times scale.
        trans_mask.localPosition = position;
        Vector2 size = GetMaskSize(position);
        float time = GetZoomTime(size);
        trans_mask.localScale = size;
        trans_mask.DOScale(zoomInSize * scale, time);
        return time;
    }

    public float ZoomOut() {
        Vector2 size = GetMaskSize(trans_mask.localPosition);
        float time = GetZoomTime(size);
        trans_mask.DOScale(size, time).SetEase(Ease.InCubic);
        return time;
    }

    /// <summary>
    /// A negative time means use zoomTime with InBack easing; otherwise the given time with
    /// OutCubic.
    /// </summary>
    public float ZoomClose(bool isCenter = false, float time = -1) {
        if (isCenter) {
            trans_mask.localPosition = Vector2.zero;
        }
        trans_mask.DOScale(Vector2.zero, time < 0 ? zoomTime : time).SetEase(time < 0 ? Ease.InBack : Ease.OutCubic);
        return time < 0 ? zoomTime : time;
    }

    Vector2 GetMaskSize(Vector2 position) {
        // Folds position into positive coordinates and measures to the corner; at (0,0) dist ≈
        // 1357.6, giving size ≈ 2715.3.
        float dist = Vector2.Distance(bottomLeftCorner, new Vector2(Mathf.Abs(position.x), Mathf.Abs(position.y)));
        return new Vector2(dist * 2, dist * 2);
    }

    float GetZoomTime(Vector2 size) {
        return zoomTime;
    }
}
