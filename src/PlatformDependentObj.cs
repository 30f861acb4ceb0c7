using UnityEngine;

/// <summary>
/// Hides the object at start when disableGoogle is set.
/// </summary>
public class PlatformDependentObj : MonoBehaviour
{
    public bool disableIOS;
    public bool disableGoogle;
    public bool disableAndroid;

	// Use this for initialization
	void Start ()
    {
		if(disableGoogle)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
