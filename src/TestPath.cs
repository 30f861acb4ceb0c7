/*
 * Test script: pressing A plays the transform around its waypoints on a looping closed Catmull-Rom
 * path, and S stops it. The Set Waypoint context menu fills waypoints from waypointParent's
 * children in order.
 */
using UnityEngine;
using DG.Tweening;

public class TestPath : MonoBehaviour
{
    public Transform waypointParent;
    public Transform[] waypoints;   

    [ContextMenu("Set Waypoint")]
    public void SetWaypoint()
    {
        this.waypoints = new Transform[this.waypointParent.childCount];
        for (int i = 0; i < this.waypoints.Length; i++)
        {
            this.waypoints[i] = this.waypointParent.GetChild(i);
        }
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            this.TweenPath();
        }

        if(Input.GetKeyDown(KeyCode.S))
        {
            this.transform.DOKill(false);
        }
	}

    private void TweenPath()
    {
        Debug.Log("TweenPath");
        // Killing first makes repeated A presses restart the loop, not stack tweens.
        this.transform.DOKill(false);
        Vector3[] path = new Vector3[this.waypoints.Length];
        for (int i = 0; i < this.waypoints.Length; i++)
        {
            path[i] = this.waypoints[i].position;
        }
        // Snapping to the first waypoint starts the closed path there, and each one-second loop
        // returns to it.
        this.transform.position = path[0];
        this.transform.DOPath(path, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1).SetOptions(true, AxisConstraint.None);
    }
}
