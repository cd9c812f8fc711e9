using UnityEngine;

public class FpsRead : MonoBehaviour
{
    public UILabel fpsLabel;
    private float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    void Start()
    {
        Application.targetFrameRate = 60;

        timeleft = updateInterval;
    }
    void Update()
    {
        timeleft -= Time.deltaTime;
        // timeScale divided by the scaled deltaTime gives the real frame rate at any time scale,
        // for example 0.5 / 0.00833 = 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval 
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            // The format pads to two digits, so 7 shows as "07".
            fpsLabel.text = fps.ToString("00");
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
