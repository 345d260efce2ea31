/*
 * Draws the frame rate and frame time in the top-right corner with the immediate-mode GUI. Update
 * keeps a smoothed frame time, and OnGUI turns it into two labels on every call.
 */
using UnityEngine;

namespace ZalvaFen
{
    public class DisplayFPS : MonoBehaviour
    {
        private float deltaTime = 0.0f;
    
        private GUIStyle msStyle;
        private Rect msRect;
    
        private GUIStyle fpsStyle;
        private Rect fpsRect;
        void Update()
        {
            // Moves 10% toward the latest unscaled frame time, so Time.timeScale has no effect on
            // it. For example, from 0.016 a 0.026 frame gives 0.017.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        }

        void OnGUI()
        {
            int width = Screen.width, height = Screen.height;
        
            msStyle = new GUIStyle();
            msRect = new Rect(0, height * 0.035f, width, height * 0.02f);
            msStyle.alignment = TextAnchor.UpperRight;
            // Uses integer arithmetic, so a height of 1080 gives a font size of 32.
            msStyle.fontSize = height * 3 / 100;
            msStyle.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);

        
            fpsStyle = new GUIStyle();
            fpsRect = new Rect(0, 0, width, height * 2 / 100);
            fpsStyle.alignment = TextAnchor.UpperRight;
            fpsStyle.fontSize = height * 3 / 100;
        
            float ms = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
        
            // Color.Lerp clamps the fraction, so 30 fps is halfway from red to green and 60 or
            // more is pure green.
            fpsStyle.normal.textColor = Color.Lerp(Color.red, Color.green, fps / 60);
        
            string fpsText = string.Format("{0:0.} FPS", fps);
            string msText = string.Format("{0:0.0} MS", ms);
        
            GUI.Label(msRect, msText, msStyle);
            GUI.Label(fpsRect,fpsText,fpsStyle);
        }
    }
}
