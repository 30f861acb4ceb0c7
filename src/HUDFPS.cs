using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average frame rate over each interval. The colour turns red below 10, yellow below 30
/// and green otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public Text text_fps;
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval


    void Start()
    {
        if (!text_fps)
        {
            Debug.Log("UtilityFramesPerSecond needs a text_fps component!");
            enabled = false;
            return;
        }
        
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame's rate is scaled by timeScale, so a paused game (timeScale 0) reads 0 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            text_fps.text = format;

            if (fps < 10)
                text_fps.color = Color.red;
            else
                if (fps < 30)
                text_fps.color = Color.yellow;
            else
                text_fps.color = Color.green;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
