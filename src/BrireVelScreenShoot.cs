/*
 * Saves a PNG screenshot, in play or edit mode, each time oneShoot is ticked, naming files
 * screen_0, screen_1 and so on under filePath.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BrireVelScreenShoot : MonoBehaviour {

    public Camera myCamera;
    public string filePath;
    public bool oneShoot;
    private RenderTexture renderTexture;
    public bool isTransparent;
    private int count;
    int resWidthN = 1920;
    int resHeightN = 1080;

    void OnEnable()
    {
    }

    void Update()
    {
        if (oneShoot == true)
        {
            // Cleared first so each tick gives a single capture.
            oneShoot = false;           
            OnTake("screen_" + count.ToString());
            
            count++;
        }
    }

    void OnTake(string filename)
    {
        string strPath = filePath + "\\" + filename + ".png";
        ScreenCapture.CaptureScreenshot(strPath);
    }
}
