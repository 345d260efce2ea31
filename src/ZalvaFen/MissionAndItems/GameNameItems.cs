/*
 * Asset holding a nested list: each entry has a category name, a category index and an array of
 * categories, each pairing a names string with a first-word index.
 */
using System;
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class GameNameItems : ScriptableObject
    {
        [Serializable]
        public struct Category
        {
            public string names;
            public int firstWordIndex;
        }

        [Serializable]
        public struct GameNameWord
        {
            public string categoryName;
            public int categoryIndex;
            public Category[] categories;
        }

        public GameNameWord[] namesList;
    }
}
