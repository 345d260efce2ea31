// Part of the plain stand-in of the Unity engine: Time, advanced by EngineHost.Frame (one FixedUpdate per frame).
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that many small steps add up exactly enough for WaitForSeconds.
        internal static double s_Time;

        public static float time => (float) s_Time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_Time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
