/*
 * Builds random menu walking paths by partly shuffling waypointList in place, so no waypoint
 * repeats within one path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MenuWaypointContainerObj : MonoBehaviour
{
    public List<Transform> waypointList;
    public int numWaypointInPath = 4;

	// Use this for initialization
	void Start ()
    {
	}

    public Vector3[] GetPath(ref Transform lastWaypoint, ref float distance)        
    {
        List<Vector3> path = new List<Vector3>();        

        if(lastWaypoint != null)
        {            
            // For a continuing path, the previous end waypoint is swapped to index 0 and starts
            // the path, so the shuffle below never picks it again.
            int index = this.waypointList.IndexOf(lastWaypoint);
            Transform temp = this.waypointList[0];
            this.waypointList[0] = this.waypointList[index];
            this.waypointList[index] = temp;            
            path.Add(waypointList[0].position);
        }

        for (var i = lastWaypoint == null ? 0 : 1; i < numWaypointInPath; i++)
        {                        
            // The integer Random.Range excludes its upper bound, so each slot draws only from the
            // unused tail; numWaypointInPath must not exceed the list's length.
            int random = Random.Range(i, waypointList.Count);
            Transform temp = this.waypointList[i];
            this.waypointList[i] = this.waypointList[random];
            this.waypointList[random] = temp;
            path.Add(waypointList[i].position);
            lastWaypoint = waypointList[i];
        }

        for (int i = 1; i < path.Count; i++)
        {
            // distance is added to, never reset; callers pass in 0 to get just this path's length.
            distance += Vector2.Distance(path[i - 1], path[i]);
        }

        return path.ToArray();
    }	    
}
