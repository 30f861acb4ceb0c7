/*
 * Places four boundary objects just outside a 1920 by 1080 area centred on the origin, then picks
 * which pair kills from Helper.aspectRatio; SetColor gives all four one colour.
 */
using UnityEngine;

public class EnvironmentBoundaryObj : MonoBehaviour
{
    public EnvironmentObj boundaryLeft;
    public EnvironmentObj boundaryRight;
    public EnvironmentObj boundaryTop;
    public EnvironmentObj boundaryBottom;

    public float boundaryLength = 50f;

	// Use this for initialization
	void Start ()
    {
        // Each offset is 960 or 540 plus boundaryLength, so with the default 50 the side objects
        // sit at x = ±1010 and top/bottom at y = ±590.
        this.boundaryLeft.position = new Vector3(960 + boundaryLength, 0f);
        this.boundaryRight.position = new Vector3(-960 - boundaryLength, 0f);
        this.boundaryTop.position = new Vector3(0f, 540 + boundaryLength);
        this.boundaryBottom.position = new Vector3(0f, -540 - boundaryLength);

        Debug.Log(Helper.aspectRatio);
        // Above about 1.788 the two side objects kill; below about 1.768 top and bottom kill;
        // between these bounds isKill is not changed.
        if (Helper.aspectRatio > 1.78778f)
        {
            boundaryLeft.isKill = true;
            boundaryRight.isKill = true;
        }
        else if (Helper.aspectRatio < 1.7677801f)
        {
            boundaryTop.isKill = true;
            boundaryBottom.isKill = true;
        }
    }                   

    public void SetColor(Color color)
    {
        boundaryLeft.SetColor(color);
        boundaryRight.SetColor(color);
        boundaryTop.SetColor(color);
        boundaryBottom.SetColor(color);
    }
}
