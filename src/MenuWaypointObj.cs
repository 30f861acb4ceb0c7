/*
 * Marks a menu walk point, drawn in the editor as a blue sphere of radius 20, and reports its
 * world position.
 */
using UnityEngine;

public class MenuWaypointObj : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(this.transform.position, 20f);
    }

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }
}
