/*
 * Provides the base component for level pieces. SetUp copies placement, flags, flip and sprite
 * from an EnvironmentInfo and rebuilds the collider as a polygon shaped from stored collider data.
 * ResetEnvironment restores that placement later. The virtual hooks here are empty, for subclasses
 * such as EnvironmentObj_AutoWalk to override, and Factory adds the component type that matches an
 * EnvironmentType. Selection tints the sprite black, and deselection restores the colour stored by
 * SetColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentObj : MonoBehaviour {
    public bool isKill; // trigger game end
    public EnvironmentType type;

    public SpriteRenderer spriteRenderer;
    public Collider2D collider2D;

    public bool isOverrideColor;
    public bool isDanger;

    /// <summary>
    /// Kept by SetUp so ResetEnvironment can restore the original placement.
    /// </summary>
    protected EnvironmentInfo info;
    protected Color color;

    public Vector2 position {
        get {
            return transform.localPosition;
        }
        set {
            transform.localPosition = value;
        }
    }


    // Use this for initialization
    protected void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    private void OnDestroy () {
    }

    public virtual void OnCollide (Collision2D coll, CharacterObj characterObj) {

    }

    public virtual void SetUp (EnvironmentInfo info, bool isCollide, bool isPreview = false) {
        this.info = info;

        // Falls back to components on the same GameObject when the fields are unassigned.
        if (!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (!collider2D) {
            collider2D = GetComponent<Collider2D>();
        }

        transform.localPosition = info.position;
        transform.localScale = info.scale;
        transform.localEulerAngles = new Vector3(0, 0, info.angle);
        isKill = info.isKill;
        spriteRenderer.flipX = info.isFlipX;
        spriteRenderer.flipY = info.isFlipY;
        isDanger = info.isDanger;

        type = info.type;
        spriteRenderer.sprite = EnvironmentSprite.GetSprite(info.imagePath);
        // The existing collider is always removed. A new polygon collider is added only when
        // isCollide is true; if no collider data exists for the image path, it keeps the shape it
        // was created with.
        Destroy(collider2D);

        if (isCollide) {
            collider2D = gameObject.AddComponent<PolygonCollider2D>();
            ColliderInfo colliderInfo = ColliderInfo.GetColliderInfo(info.imagePath, true);

            if (colliderInfo != null) {
                colliderInfo.AssignToCollider(collider2D as PolygonCollider2D);
            }
        }
    }

    public virtual void PreviewEnvironment (List<EnvironmentObj> allEnvironmentList) {

    }

    public virtual void StartEnvironment (List<EnvironmentObj> allEnvironmentList) {

    }

    public virtual void StopEnvironment () {

    }

    public virtual void PauseEnvironment () {

    }

    public virtual void ResumeEnvironment () {

    }

    public virtual void ResetEnvironment () {
        // Restores only the transform; colour, flags and sprite are left as they are.
        transform.localPosition = info.position;
        transform.localScale = info.scale;
        transform.localEulerAngles = new Vector3(0, 0, info.angle);
    }

    public void SetParent (Transform parent) {
        transform.SetParent(parent);
    }

    /// <summary>
    /// The current alpha is kept, so transparency set elsewhere, such as push zones at 0.5,
    /// survives a recolour, in colour-blind mode too.
    /// </summary>
    public void SetColor (Color color) {
        // In colour-blind mode the passed colour is ignored entirely.
        if (GameData.isColorBlind) {
            color = Constants.colorBlind_environmentColor;
        }
        color.a = spriteRenderer.color.a;
        // The colour shown, the colour-blind one in that mode, is stored so OnDeselected restores it.
        this.color = color;
        spriteRenderer.color = color;
    }

    public virtual void OnSelected (List<EnvironmentObj> allEnvironmentList) {
        // The stored colour is left untouched so OnDeselected can restore it. The alpha is 1 while
        // the piece is selected.
        spriteRenderer.color = Color.black;
    }

    public virtual void OnDeselected (List<EnvironmentObj> allEnvironmentList) {
        spriteRenderer.color = color;
    }

    public static EnvironmentObj Factory (GameObject go, EnvironmentType type) {
        // Adds the component to the given object without removing existing ones; unlisted types
        // fall back to the base class.
        switch (type) {
            case EnvironmentType.Static:
                return go.AddComponent<EnvironmentObj>();
            case EnvironmentType.Dynamic:
                return go.AddComponent<EnvironmentObj_Dynamic>();
            case EnvironmentType.AutoWalk:
                return go.AddComponent<EnvironmentObj_AutoWalk>();
            case EnvironmentType.Trigger:
                return go.AddComponent<EnvironmentObj_Trigger>();
            case EnvironmentType.Hidden:
                return go.AddComponent<EnvironmentObj_Hidden>();
            case EnvironmentType.RemoteControl:
                return go.AddComponent<EnvironmentObj_RemoteControl>();
            default:
                return go.AddComponent<EnvironmentObj>();
        }
    }
}
