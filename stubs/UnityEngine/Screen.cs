// Part of the plain stand-in of the Unity engine: Screen (its size is set by the host, EngineHost.SetScreen).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }
}
