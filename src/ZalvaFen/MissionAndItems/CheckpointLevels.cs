/*
 * Asset holding checkpoint entries, each with a display name, a scene from the scene list, a level
 * sprite and an unlocked flag.
 */
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class CheckpointLevels : ScriptableObject
    {
        public MyCheckPointLevels[] checkPoint;

        [System.Serializable]
        public class MyCheckPointLevels
        {
            public string name;
            public Scene.ScenesList levelName;
            public Sprite levelImage;
            public bool isLevelUnlocked;
        }
    }
}
