/*
 * Displays frames per second, averaged over windows of at least 0.2 s of real time, in green above
 * 30 and red otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsShow : MonoBehaviour
{
    private float updateShowDeltaTime = 0.2f;
    private float lastUpdateShowTime;
    private int frameUpdate;
    private float fps;
    public Text fpsText;
    void Start()
    {
        lastUpdateShowTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        frameUpdate++;
        if (Time.realtimeSinceStartup - lastUpdateShowTime >= updateShowDeltaTime)
        {
            // For example, 13 frames over 0.21 s gives about 61.9.
            fps = frameUpdate / (Time.realtimeSinceStartup - lastUpdateShowTime);
            frameUpdate = 0;
            lastUpdateShowTime = Time.realtimeSinceStartup;
        }
        fpsText.text = "FPS: " + fps;
        fpsText.color = fps > 30? Color.green : Color.red;
    }
}
