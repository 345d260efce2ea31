/*
 * Lazily resolved singleton asset holding category names and items that refer to those categories
 * by index.
 */
using System;
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class TutorialItems : ScriptableObject
    {
        private static TutorialItems instance;

        public static TutorialItems Instance
        {
            get
            {
                // Loads from Resources on first use; if no asset is found there, a fresh in-memory
                // instance is created instead and reused afterwards.
                if (!instance) instance = Resources.Load<TutorialItems>(TutorialPath);
                if (!instance) instance = CreateInstance<TutorialItems>();
                return instance;
            }
        }

        public string[] categories;

        public MyItem[] items;

        [Serializable]
        public class MyItem
        {
            public CategoryData name;
        }

        [Serializable]
        public class CategoryData
        {
            /// <summary>
            /// Always reads from the singleton's categories, not from the asset holding this item,
            /// so index must be valid in that array.
            /// </summary>
            public string GetCategory => Instance.categories[index];
            public int index;
        }

        private const string TutorialPath = "Tutorial/TutorialAsset";
    }
}
