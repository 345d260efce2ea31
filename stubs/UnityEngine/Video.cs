// Part of the plain stand-in of the Unity engine: UnityEngine.Video. A VideoClip is a named
// placeholder (loaded from an AssetBundle); the VideoPlayer keeps its clip and plays nothing.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
    }
}
