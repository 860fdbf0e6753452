/*
 * Measures frames per second and draws the result in red near the top-right corner. Update counts
 * frames, and once more than updateInterval of real time has passed it divides the count by the
 * elapsed time and starts a new window. OnGUI prints the latest value.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {


    private double lastInterval;
    private int frames;
    private float fps;
    public float updateInterval  = 0.5f;

    private void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
        
    }

    private void Update()
    {
        frames++;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // For example, 31 frames over 0.52 s gives about 59.6.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }

    private void OnGUI()
    {
        
        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = new Color(1, 0, 0);
        style.fontSize = 50;

        GUI.Label(new Rect(Screen.width - 250, 0, 200, 200), string.Format("fps:{0}", fps.ToString("n")), style);
    }
}
