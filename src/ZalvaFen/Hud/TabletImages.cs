/*
 * Asset holding the sprites the tablet can show as background, looked up by position.
 */
using System;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class TabletImages : ScriptableObject
    {
        public Images[] tabletImages;

        [Serializable]
        public class Images
        {
            public Sprite images;
        }
    }
}
