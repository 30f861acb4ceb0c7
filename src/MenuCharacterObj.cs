/*
 * Menu character that, when a waypoint container is set, walks random curved paths from it without
 * end. WalkRoutine instead walks a fixed waypoint route and blinks twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class MenuCharacterObj : CharacterObj
{
    public MenuWaypointContainerObj menuWaypointContainer;    

	// Use this for initialization
	protected void Start ()
    {
        base.Start();

        if (menuWaypointContainer)
        {
            StartCoroutine("FreeWalkRoutine");
        }
	}				

    private IEnumerator FreeWalkRoutine()
    {
        yield return null;
       
        Transform lastWaypoint = null;
        while (true)
        {
            float distance = 0f;
            Vector3[] path = this.menuWaypointContainer.GetPath(ref lastWaypoint, ref distance);

            // Dividing distance by 100 gives a steady 100 units per second. lastWaypoint carries
            // over, so each path begins where the last one ended, and the loop waits for
            // ForceMoveRoutine before choosing the next path.
            yield return StartCoroutine("ForceMoveRoutine", this.transform.DOPath(path, distance / 100f, 
                                                         PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.Linear));
        }
    }

    public IEnumerator WalkRoutine(MenuWaypointObj[] waypoints)
    {
        yield return null;
        Vector3[] path = waypoints.Select(waypoint => waypoint.GetPosition()).ToArray();

        // Not waited on: the 3-second walk runs while the blinks play 1.6 s and 4.9 s after it
        // starts.
        StartCoroutine("ForceMoveRoutine", this.transform.DOPath(path, 3f, PathType.Linear, PathMode.Ignore).SetEase(Ease.Linear));
        yield return new WaitForSeconds(1.6f);
        characterEye.SetAnimation(CharacterEyeState.Blink);
        yield return new WaitForSeconds(3.3f);
        characterEye.SetAnimation(CharacterEyeState.Blink);
    }
}
