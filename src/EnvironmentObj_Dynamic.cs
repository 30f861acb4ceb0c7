/*
 * Drives an environment object through a looping DOTween sequence of path movement, scale
 * out-and-back and a full spin, configured from a pipe-separated mainParameter and a list of
 * waypoint strings. SetUp parses the settings and caches the starting scale and angle.
 * StartEnvironment stops any earlier run, restores the transform and starts a coroutine that waits
 * pathDelay_init before building the sequence. Stop, Pause and Resume act on both the transform's
 * own tweens and that sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class EnvironmentObj_Dynamic : EnvironmentObj
{
    #region PATH_VARIABLES

    public float pathTime;
    public PathType pathType;
    public float pathDelay_init;
    public float pathDelay_start;
    public float pathDelay_end;
    public List<Vector3> waypointList;

    #endregion

    #region SCALE_VARIABLES

    public float scaleX;
    public float scaleY;

    #endregion

    public LoopType loopType;
    public int rotation;

    /// <summary>
    /// Assigned only inside DelayEnvironmentRoutine, once the initial delay has passed.
    /// </summary>
    private Sequence tweenSequence;
    private Vector3 originalScale;
    private Vector3 targetScale;
    private float originalAngle;

    public override void SetUp(EnvironmentInfo info, bool isCollide, bool isPreview = false)
    {
        base.SetUp(info, isCollide);

        // main = path time | path type | delay init | scale xy (or) scale x | delay start | delay end | loop type | rotation
        if (info.mainParameter.Contains("|"))
        {
            // Without a pipe nothing is parsed and the path, delay, scale, loop and rotation
            // fields keep their current values. Only the first two parts are required; each later
            // part is read only when the array is long enough, so "2|Linear|0.5" sets time, type
            // and initial delay only.
            string[] parameters = info.mainParameter.Split('|');
            pathTime = float.Parse(parameters[0], CultureInfo.InvariantCulture);
            pathType = Helper.ParseEnum<PathType>(parameters[1]);
            if (parameters.Length > 2)
            {
                pathDelay_init = float.Parse(parameters[2], CultureInfo.InvariantCulture);
            }
            if (parameters.Length > 3)
            {
                // Part 3 is first read as a vector; a zero result makes it retry as one number for
                // uniform scale, so "1.5" gives 1.5 on both axes. If that parse also throws, both
                // axes fall back to zero, which later skips the scale tween.
                Vector2 vec = Helper.StringToVector2(parameters[3]);                
                if (vec != Vector2.zero)
                {
                    scaleX = vec.x;
                    scaleY = vec.y;
                }
                else
                {
                    try
                    {
                        scaleX = float.Parse(parameters[3], CultureInfo.InvariantCulture);
                        scaleY = float.Parse(parameters[3], CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                        scaleX = vec.x;
                        scaleY = vec.y;
                    }
                }
            }
            if (parameters.Length > 4)
            {
                pathDelay_start = float.Parse(parameters[4], CultureInfo.InvariantCulture);
            }
            if (parameters.Length > 5)
            {
                pathDelay_end = float.Parse(parameters[5], CultureInfo.InvariantCulture);
            }
            if (parameters.Length > 6)
            {
                this.loopType = Helper.ParseEnum<LoopType>(parameters[6]);
            }
            if (parameters.Length > 7)
            {
                this.rotation = int.Parse(parameters[7]);
            }
        }

        // waypoint
        waypointList = new List<Vector3>();
        foreach (string parameter in info.parameterList)
        {
            // Each waypoint string becomes a Vector2, stored as a Vector3 with z = 0.
            Vector2 waypoint = Helper.StringToVector2(parameter);
            waypointList.Add(waypoint);
        }

        this.originalScale = this.transform.localScale;                
        // The target is the current local scale multiplied per axis, with z forced to 1; a local
        // scale of (2,2,1) and factor 1.5 gives (3,3,1).
        this.targetScale = Vector3.Scale(this.transform.localScale, new Vector3(scaleX, scaleY, 1f));
        this.targetScale.z = 1f;
        this.originalAngle = info.angle;        
    }

    public override void StartEnvironment(List<EnvironmentObj> allEnvironmentList)
    {
        // Stopping first keeps a restart from running a second coroutine or sequence alongside the
        // old one.
        StopEnvironment();
        
        // Restoring the setup position, scale and angle makes each run start from the same state,
        // whatever the last run left.
        this.transform.position = info.position;
        this.transform.localScale = this.originalScale;
        this.transform.localEulerAngles = new Vector3(0f, 0f, this.originalAngle);
        StartCoroutine("DelayEnvironmentRoutine");
    }

    public override void StopEnvironment()
    {
        StopCoroutine("DelayEnvironmentRoutine");
        this.transform.DOKill();
        tweenSequence.Kill();
    }

    public override void PauseEnvironment()
    {
        this.transform.DOPause();
        tweenSequence.Pause();
    }

    public override void ResumeEnvironment()
    {
        this.transform.DOPlay();
        tweenSequence.Play();
    }

    private IEnumerator DelayEnvironmentRoutine()
    {
        // This delay runs once per start; pathDelay_start and pathDelay_end sit inside the
        // sequence and repeat on every loop.
        yield return new WaitForSeconds(pathDelay_init);
        
        tweenSequence = DOTween.Sequence();
        tweenSequence.PrependInterval(pathDelay_start);

        // path tween
        if (waypointList.Count != 0)
        {
            // Only Linear and CatmullRom add a movement step; any other path type leaves the
            // sequence without one.
            if (pathType == PathType.Linear)
            {
                tweenSequence.Append(this.transform.DOPath(waypointList.ToArray(), pathTime, pathType)
                .SetEase(Ease.Linear));
            }

            else if (pathType == PathType.CatmullRom)
            {                
                // Resolution 10, and SetOptions(true, ...) closes the path so the object travels
                // back to its first waypoint.
                tweenSequence.Append(this.transform.DOPath(waypointList.ToArray(), pathTime, pathType, PathMode.Full3D, 10)
                .SetEase(Ease.Linear).SetOptions(true, AxisConstraint.None, AxisConstraint.None));
            }
        }

        // scale tween
        if (scaleX != 0f && scaleY != 0f)
        {
            // Skipped when either factor is zero. Scaling up and back each take half of pathTime
            // and run after the path step, not alongside it.
            tweenSequence.Append(this.transform.DOScale(this.targetScale, pathTime / 2f).SetEase(Ease.Linear))
            .Append(this.transform.DOScale(this.originalScale, pathTime / 2f).SetEase(Ease.Linear));
        }

        // rotate tween
        if (rotation != 0)
        {
            // Runs after scaling and lasts pathTime; only the sign of rotation counts, so angle 30
            // with rotation 5 tweens to -330. FastBeyond360 makes it turn the full 360 degrees
            // instead of the shortest way.
            tweenSequence.Append(this.transform.DORotate(new Vector3(0f, 0f, originalAngle + (Mathf.Sign(rotation) * -360f)), pathTime, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear));
        }

        tweenSequence.AppendInterval(pathDelay_end);

        // -1 repeats forever; loopType decides whether each pass restarts or plays back in
        // reverse.
        tweenSequence.SetLoops(-1, loopType);        
    }
}
