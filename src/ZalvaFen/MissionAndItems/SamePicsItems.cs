/*
 * Plain class, not an asset, that only nests two serializable structs: a category with name, image
 * and index, and a picture with its index.
 */
using System;
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class SamePicsItems 
    {
        [Serializable]
        public struct SamePicContent
        {
            public string categoryName;
            public Sprite categoryImage;
            public int categoryIndex;
        }

        [Serializable]
        public struct CategoryContent
        {
            public Sprite picture;
            public int picIndex;
        }
    }
}
