/*
 * Pooled footprint sprite. Init records time, position, angle and side in a fresh Footprint,
 * parents and places the sprite, and fades it in. DestroyAfter and Destroy fade it out, and Kill
 * hands it back to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class FootprintObj : PoolObject
{    
    public SpriteRenderer spriteRenderer;
    public Footprint footprint;    

    private float time;
    
	// Use this for initialization
	void Start ()
    {		
	}        

    public override void Kill()
    {
        ObjectPoolController.instance.CollectFootprint(this);
    }

    public void Init(Vector2 position, float angle, Color color, Transform parent, Side side, bool isFade, bool isShow)
    {
        // A new Footprint on each Init keeps data from the instance's last use from carrying over.
        footprint = new Footprint();        
        footprint.time = Time.time;
        footprint.position = position;
        footprint.angle = angle;
        footprint.side = side;
        this.transform.SetParent(parent);
        this.transform.localPosition = position;
        this.transform.eulerAngles = new Vector3(0f, 0f, angle);
        this.spriteRenderer.color = color;
        // It always ends at full alpha; with isFade false the fade takes zero time.
        this.spriteRenderer.DOFade(1f, isFade ? 0.5f : 0f);
        // isShow only toggles the renderer, so a hidden footprint is still kept and can be shown
        // later with SetShow.
        this.spriteRenderer.enabled = isShow;
    }

    public void SetShow(bool isSet)
    {
        this.spriteRenderer.enabled = isSet;
    }

    public void DestroyAfter(float time)
    {
        // Waits time seconds, fades over 0.2 s, then returns to the pool; DestroyAfter(3) collects
        // it about 3.2 s later.
        this.spriteRenderer.DOFade(0f, 0.2f).SetDelay(time).OnComplete(() =>
        {
            this.Kill();
        });
    }

    public void Destroy(bool isFade)
    {
        if (isFade)
        {
            this.spriteRenderer.DOFade(0f, 0.2f).OnComplete(() =>
            {
            this.Kill();
            });
        }
        else
        {
            this.Kill();
        }        
    }
}
