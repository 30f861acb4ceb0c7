using UnityEngine;

public class CircleObj : MonoBehaviour {
    public bool isMain;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Hitting a wall loses with no character passed to Lose; only the main circle reports the win.
    /// </summary>
    private void OnTriggerEnter2D (Collider2D collider) {
        Debug.Log("trigger " + collider.name);

        if (collider.tag == "Wall") {
            InGameController.instance.Lose(null);
        } else if (collider.tag == "Circle" && isMain) {
            InGameController.instance.Win();
        }
    }
}
