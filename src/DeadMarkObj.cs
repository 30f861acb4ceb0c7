/*
 * Handles a pooled mark sprite: Init parents, scales, places and tints it, and Kill fades it out
 * over 0.2 s before returning it to the object pool.
 */
using UnityEngine;
using DG.Tweening;

public class DeadMarkObj : PoolObject {
    public SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void Kill () { // fade out
        spriteRenderer.DOFade(0, 0.2f).OnComplete(() => {
            ObjectPoolController.instance.CollectDeadMark(this);
        });
    }

    public void Init (Vector2 position, Vector2 scale, Color color, Transform parent) {
        // The object is reparented first, so the scale and position set next are relative to the
        // new parent.
        transform.SetParent(parent);

        transform.localScale = scale;
        transform.localPosition = position;
        spriteRenderer.color = color;
    }
}
