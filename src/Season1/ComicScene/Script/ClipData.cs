/*
 * Asset holding the comic video clips that AssetLoader loads from the season's clip bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace Season1.ComicScene.Script
{
    [CreateAssetMenu(fileName = "ClipData", menuName = "Data/Clip/ClipData")]
    public class ClipData : ScriptableObject
    {
        public List<VideoClip> clips = new List<VideoClip>();
    }
}
