/*
 * Draws a smoothed frame time and frame rate in the top-left corner, on an object that survives
 * scene loads.
 */
using UnityEngine;

public class FPS : MonoBehaviour {

    float deltaTime = 0.0f;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Exponential average: each frame moves 10% toward the newest unscaled delta. For example,
        // 0.020 with a 0.030 frame gives 0.021. Unscaled time keeps it measuring while timeScale
        // is 0.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font height is 2% of the screen, as the rect, e.g. 21 px on a 1080-high screen.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        // For example, a smoothed delta of 0.020 shows as "20.0 ms (50 fps)".
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
