/*
 * Counts frames over one-second windows of real time and draws the latest count as a red on-screen
 * label on every GUI pass, after setting the target frame rate to 60.
 */
using UnityEngine;

public class Debug_Fps : MonoBehaviour
{
    private float nextTime;
    private int frameCount;
    private int fps;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        nextTime = Time.realtimeSinceStartup + 1;
        frameCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        // Real time keeps the window independent of Time.timeScale; for example, 58 Update calls
        // before the deadline passes give fps 58. The label shows 0 until the first window closes.
        if (Time.realtimeSinceStartup > nextTime)
        {
            fps = frameCount;
            frameCount = 0;
            nextTime = Time.realtimeSinceStartup + 1;
        }
    }
    void OnGUI()
    {
        GUI.color = Color.green;
        GUIStyle fontStyle = new GUIStyle();
        fontStyle.normal.background = null;    //设置背景填充
        fontStyle.normal.textColor = new Color(1f, 0f, 0f);   //设置字体颜色
        fontStyle.fontSize = 30;       //字体大小
        string labelFps = "Fps:" + fps;
        int width = 500;
        GUI.Label(new Rect(10, 10, width, 80), labelFps, fontStyle);
    }
}
