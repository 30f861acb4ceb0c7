/*
 * Moves a physics-driven character. While it is activated, each FixedUpdate sets the rigidbody
 * velocity to its own speed plus an external push, and drops alternating left and right footprints
 * from the object pool after every footprintDistance of travel. It also watches its distance to
 * anotherCharacter to play approach or separate eye animations. A hit on an Environment-tagged
 * object is passed to that EnvironmentObj; when the object kills, the die position is stored and
 * InGameController.Lose is called. If a character flagged isMain touches a Character-tagged
 * object, it calls Win. Start must run Init before Reset or FixedUpdate, because both use the
 * footprint list that Init creates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class CharacterObj : MonoBehaviour {
    public const float CHARACTER_WIDTH = 170;
    /// <summary>
    /// CreateFootprint places footprints a quarter of this height, times currentScale, below the
    /// centre: 169 / 4 = 42.25 at scale 1.
    /// </summary>
    public const float CHARACTER_HEIGHT = 169;
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rigidBody;
    public Collider2D collider;
    public bool isMain;
    public Side side;
    public Transform footprintParent;
    public float footprintDistance;
    public FootprintObj footprintPrefab;
    public float footprintRadius;
    public CharacterObj anotherCharacter;
    public CharacterEyeObj characterEye;
    public bool isBlink = true;
    /// <summary>
    /// Gates both FixedUpdate and collision handling; SetActive also toggles the collider with it.
    /// </summary>
    public bool isActivated;

    private float walkedDistance;
    /// <summary>
    /// Countdown of travel left before the next footprint is dropped.
    /// </summary>
    private float nextFootprintDistance;
    private bool isNextFootprintRight; // check [footprintRadius] to know which foot is next
    /// <summary>
    /// Stored already multiplied by the square root of the x scale (see SetSpeed).
    /// </summary>
    private Vector2 speed;
    /// <summary>
    /// Push from the environment, stored unscaled and added to speed each physics step.
    /// </summary>
    private Vector2 externalSpeed;
    private List<FootprintObj> footprintList;
    private bool isEndMove;
    private Vector2 endMovePos;
    /// <summary>
    /// Set only by SetScale, and used to scale footprint offsets independently of the scale
    /// property.
    /// </summary>
    private float currentScale;

    /// <summary>
    /// At most one check coroutine runs at a time: CheckApproachSeparate returns early while either
    /// of these flags is true.
    /// </summary>
    private bool isCheckingApproach;
    private bool isCheckingSeparate;
    /// <summary>
    /// A value of 0 means no baseline yet; the next check records the distance instead of comparing
    /// it.
    /// </summary>
    private float lastDistance;
    /// <summary>
    /// Ends a running approach or separate check early. It is set by blinking and by SetDying, and
    /// cleared only when a check routine finishes.
    /// </summary>
    private bool isStopCheckApproachSeparate;

    private Vector2 diePosition;

    // PROPERTIES

    public Vector2 position {
        get {
            return transform.localPosition;
        }
        // Writes are skipped once the transform is gone, such as after the object is destroyed.
        set {
            if (transform) {
                transform.localPosition = value;
            }
        }
    }

    public Vector2 scale {
        get {
            return transform.localScale;
        }
        set {
            if (transform) {
                transform.localScale = value;
            }
        }
    }

    /// <summary>
    /// Counts the children of footprintParent, not footprintList, so it reflects whatever is
    /// parented there.
    /// </summary>
    public int numFootprint {
        get {
            return footprintParent.childCount;
        }
    }

    // ===================================================================================================

    // METHODS

    // Use this for initialization
    protected void Start () {
        // not use Awake function because InGameController may not finish
        Init();

        // The look and blink coroutine only starts when an eye is assigned.
        if (characterEye) {
            StartCoroutine("EyeRoutine");
        }
    }

    private void FixedUpdate () {
        if (!isActivated) {
            return;
        }

        // Distance covered in one physics step. For example, speed (100, 0), push (0, 50) and
        // fixedDeltaTime 0.02 give (2, 1), so about 2.236 is taken off the footprint countdown.
        Vector2 moveOffset = (speed + externalSpeed) * Time.fixedDeltaTime;
        walkedDistance += moveOffset.magnitude;
        nextFootprintDistance -= moveOffset.magnitude;

        // The velocity is reassigned every step, so any change physics made to it in between is
        // replaced.
        rigidBody.velocity = speed + externalSpeed;

        // Once the countdown drops below zero, a footprint is placed along the current velocity.
        // The countdown then restarts at the full footprintDistance, so any overshoot is dropped.
        if (nextFootprintDistance < 0) {
            GameData.numFootprint++;
            CreateFootprint(rigidBody.velocity);
            nextFootprintDistance = footprintDistance;
        }

        if (anotherCharacter) {
            CheckApproachSeparate();
        }
    }

    // FOR TEST
    private void OnDrawGizmos () {
        Gizmos.color = Color.yellow;

        float angle = Helper.Vector2Angle(Vector2.zero, rigidBody.velocity, Vector2.right);
        angle += 90;

        Gizmos.DrawSphere((Vector2)transform.position - new Vector2(0, 42.25f) + new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * footprintRadius, 5);

        Gizmos.color = Color.red;

        Gizmos.DrawSphere((Vector2)transform.position - new Vector2(0, 42.25f) + new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * -footprintRadius, 5);
    }

    protected void OnCollisionEnter2D (Collision2D coll) {
        if (!isActivated) {
            return;
        }

        Transform objectHit = coll.transform;
        Debug.Log("trigger " + objectHit.name);

        if (objectHit.tag == "Environment") { // can move
            EnvironmentObj environmentObj = objectHit.GetComponent<EnvironmentObj>();

            // Die position is stored before Lose so the loss handling can read it through
            // GetDiePosition.
            if (environmentObj.isKill) {
                SetDiePosition(coll.contacts[0].point);

                // Loss counters and analytics run only for killing objects; the report includes
                // the current chapter id and level index.
                GameData.numDieCrash++;

                InGameController.instance.Lose(this);

                AnalyticsController.ReportEvent("Game", "Chapter" + LevelController.instance.GetCurrentChapter().id, "Level" + LevelController.instance.GetCurrentLevelIndex(), "Crash");
                AnalyticsController.ReportEvent("Game", "Crash");
            }

            // Runs for every Environment hit, killing or not, after any loss handling above.
            environmentObj.OnCollide(coll, this);
        } else if (coll.gameObject.tag == "Character" && isMain) {
            // Win is called only from a character flagged isMain.
            InGameController.instance.Win();
        }
    }

    public void SetColor (Color color) {
        spriteRenderer.color = color;
    }

    public Color GetColor () {
        return spriteRenderer.color;
    }

    /// <summary>
    /// Velocity is not cleared here; ResetSpeed does that.
    /// </summary>
    public void SetActive (bool isSet) {
        isActivated = isSet;
        collider.enabled = isSet;
    }

    public void Reset () {
        // Needs characterEye assigned, and needs Start to have created the footprint list.
        ResetSpeed();
        characterEye.Reset();
        RemoveAllFootprint();
        isBlink = true;
    }

    public void ResetSpeed () {
        SetSpeed(Vector2.zero);
        SetExternalSpeed(Vector2.zero);
        // The rigidbody velocity is cleared directly because FixedUpdate stops writing it once the
        // character is deactivated.
        rigidBody.velocity = Vector2.zero;
    }

    public void SetSpeed (Vector2 speed) {
        // Speed grows with the square root of the x scale: scale 0.25 halves it and scale 4
        // doubles it. The current transform scale is read, so call SetScale first.
        this.speed = speed * Mathf.Sqrt(scale.x);
    }

    public void SetExternalSpeed (Vector2 speed) {
        // Replaces any earlier push instead of adding to it.
        externalSpeed = speed;
    }

    public void SetPosition (Vector2 pos) {
        transform.localPosition = pos;
    }

    public void SetScale (float scale) {
        transform.localScale = new Vector2(scale, scale);
        currentScale = scale;
    }

    public void SetDying (bool isDying) {
        // Has no effect without an eye. When dying, blinking stops and the stop flag is set. That
        // flag stays set until a check routine finishes, so any running or next check ends at
        // once.
        if (characterEye) {
            characterEye.SetAnimation(CharacterEyeState.Shiver, isDying);
            isBlink = !isDying;
            isStopCheckApproachSeparate = true;
        }
    }

    /// <summary>
    /// The character is teleported to world x = ±1045 on its side, y 0, then tweened linearly for 2
    /// s to endPos shifted 85 outward. For example, Right with endPos (0, 0) moves from (1045, 0)
    /// to (85, 0). ForceMoveRoutine drops footprints along the way, because own speed is zeroed and
    /// FixedUpdate would not drop any.
    /// </summary>
    public void GameEndMove (Vector2 endPos) {
        endPos.x += side == Side.Right ? 85 : -85;

        SetSpeed(Vector2.zero);
        transform.position = new Vector2(1045 * (side == Side.Right ? 1 : -1), 0);
        StartCoroutine("ForceMoveRoutine", transform.DOMove(endPos, 2).SetEase(Ease.Linear));
    }

    /// <summary>
    /// A local-space tween with default easing; it drops no footprints.
    /// </summary>
    public void MoveTo(Vector2 pos, float time) {
        transform.DOLocalMove(pos, time);
    }

    /// <summary>
    /// The Select runs lazily, so enumerating the result later reflects the list at that moment.
    /// </summary>
    public IEnumerable<Footprint> GetAllFootprintInfo () {
        return footprintList.Select((FootprintObj footprintObj) => {
            return footprintObj.footprint;
        });
    }

    public void SetGameEnd (bool isWin) {
        // Stops blinking, then clears the eye state before setting Success or Fail. Unlike
        // SetSleep, this needs characterEye assigned.
        isBlink = false;

        Debug.Log("SetGameEnd " + isWin);

        characterEye.Reset();
        characterEye.SetAnimation(isWin ? CharacterEyeState.Success : CharacterEyeState.Fail, true);
    }

    public void SetSleep (bool isSet) {
        if (!characterEye) {
            return;
        }

        // Reset switches off the other bool states first, so Sleep is the only one left on when
        // isSet is true.
        characterEye.Reset();
        characterEye.SetAnimation(CharacterEyeState.Sleep, isSet);
    }

    public void SetDiePosition (Vector2 position) {
        diePosition = position;
    }

    public Vector2 GetDiePosition () {
        return diePosition;
    }

    // ===================================================================================================

    // PRIVATE METHODS

    private void Init () {
        walkedDistance = 0;
        // The first footprint comes after a full footprintDistance of travel.
        nextFootprintDistance = footprintDistance;
        footprintList = new List<FootprintObj>();
    }

    private void CreateFootprint (Vector2 direction, bool isAutoDestroy = false) {
        if (!footprintPrefab) {
            return;
        }

        FootprintObj objectInstance = ObjectPoolController.instance.GetFootprint();
        float angle = Helper.Vector2Angle(Vector2.zero, direction, Vector2.right);
        // The footprint is dropped a quarter of the scaled height below the centre. It is then
        // pushed sideways along the perpendicular to direction (angle + 90°, treated as degrees)
        // by currentScale·footprintRadius: positive for the right foot, negative for the left.
        // With angle 0, scale 1 and radius 10, a right footprint lands at the centre plus (0,
        // −42.25 + 10).
        objectInstance.Init((Vector2)transform.position - new Vector2(0, currentScale * CHARACTER_HEIGHT/4) + new Vector2(Mathf.Cos((angle + 90) * Mathf.Deg2Rad), Mathf.Sin((angle + 90) * Mathf.Deg2Rad)) * currentScale * (isNextFootprintRight ? footprintRadius : -footprintRadius), angle, spriteRenderer.color, footprintParent, side, true, true);
        footprintList.Add(objectInstance);

        // swap left-right
        isNextFootprintRight = !isNextFootprintRight;
    }

    private void RemoveAllFootprint () {
        // Each footprint is destroyed and removed from the front until the list is empty.
        while (footprintList.Count > 0) {
            footprintList[0].Destroy(true);
            footprintList.RemoveAt(0);
        }
    }

    private void CheckApproachSeparate () {
        if (isCheckingApproach || isCheckingSeparate) {
            return;
        }

        // The first call only records a baseline distance. Later calls start the separate routine
        // if the distance grew, the approach routine if it shrank, and nothing if it is unchanged.
        if (lastDistance != 0) {
            float offset = Vector2.Distance(position, anotherCharacter.position) - lastDistance;
            if (offset > 0) {
                isCheckingSeparate = true;
                StartCoroutine("CheckSeparateRoutine");
            } else if (offset < 0) {
                isCheckingApproach = true;
                StartCoroutine("CheckApproachRoutine");
            }
        } else {
            lastDistance = Vector2.Distance(position, anotherCharacter.position);
        }
    }

    /// <summary>
    /// Runs every frame for the object's lifetime and aims the eye from this position toward the
    /// partner. The first blink comes after 5 s, then every 5 to 11 s at random, and each blink
    /// also sets the stop flag, ending any running check.
    /// </summary>
    private IEnumerator EyeRoutine () {
        float blinkTime = 5;

        while (true) {
            if (anotherCharacter) {
                float angle = Helper.Vector2Angle(position, anotherCharacter.position, Vector2.right);
                characterEye.UpdateAngle(angle);
            }
            
            if (isBlink) {
                blinkTime -= Time.deltaTime;
                if (blinkTime < 0) {
                    isStopCheckApproachSeparate = true;
                    characterEye.SetAnimation(CharacterEyeState.Blink);
                    blinkTime = UnityEngine.Random.Range(5f, 11f);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Runs for the tween's duration, counted in frame time. Distance moved each frame is taken off
    /// the countdown, and a footprint is dropped along the direction of motion whenever it goes
    /// negative.
    /// </summary>
    private IEnumerator ForceMoveRoutine(Tween tween) {
        Vector2 lastPosition = position;
        float endMoveTime = tween.Duration();
        float distance = footprintDistance;

        while (endMoveTime >= 0) {
            distance -= Vector2.Distance(lastPosition, position);
            if (distance < 0) {
                CreateFootprint(position - lastPosition);
                distance = footprintDistance;
            }

            lastPosition = position;
            endMoveTime -= Time.deltaTime;

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Each frame compares the partner distance with the previous one. The check ends when own
    /// speed (without the push) is below half the configured move speed, when the stop flag is set,
    /// or when the distance stops shrinking. After 0.5 s of steady shrinking, it fires Approach and
    /// waits 3 s. For example, a move speed of 200 needs speed ≥ 100 to keep checking.
    /// </summary>
    private IEnumerator CheckApproachRoutine () {
        float approachTime = 0.5f;

        while (true) {

            float distance = Vector2.Distance(position, anotherCharacter.position);
            float offset = distance - lastDistance;

            // not moving
            if (speed.magnitude < GameConfig.instance.characterMoveSpeed * 0.5f) { // half of max
                break;
            }

            // dead
            if (isStopCheckApproachSeparate) {
                break;
            }

            if (offset < 0) { // approach
                approachTime -= Time.deltaTime;
                
                if (approachTime < 0) {
                    if (isMain) {
                        if (AudioController.instance) {
                        }
                    }

                    Debug.Log("magnitude " + speed.magnitude);

                    characterEye.SetAnimation(CharacterEyeState.Approach);
                    yield return new WaitForSeconds(3);
                    break;
                }
            } else { // separate again
                break;
            }

            lastDistance = distance;
            
            yield return null;
        }

        yield return null;

        // Clears the baseline and flags so the next FixedUpdate records a fresh distance and can
        // start a new check.
        lastDistance = 0;
        isCheckingApproach = false;
        isStopCheckApproachSeparate = false;
    }

    /// <summary>
    /// Mirrors CheckApproachRoutine for a growing distance: after 0.5 s it fires Separate, and it
    /// ends early once the distance shrinks.
    /// </summary>
    private IEnumerator CheckSeparateRoutine () {
        float separateTime = 0.5f;

        while (true) {

            float distance = Vector2.Distance(position, anotherCharacter.position);
            float offset = distance - lastDistance;

            // not moving
            if (speed.magnitude < GameConfig.instance.characterMoveSpeed * 0.5f) { // half of max
                break;
            }

            // dead
            if (isStopCheckApproachSeparate) {
                break;
            }

            if (offset > 0) { // separate
                separateTime -= Time.deltaTime;
                
                if (separateTime < 0) {
                    characterEye.SetAnimation(CharacterEyeState.Separate);
                    yield return new WaitForSeconds(3);
                    break;
                }
            } else { // approach again
                break;
            }

            lastDistance = distance;
            
            yield return null;
        }

        yield return null;

        lastDistance = 0;
        isCheckingSeparate = false;
        isStopCheckApproachSeparate = false;
    }

    // ===================================================================================================
}
