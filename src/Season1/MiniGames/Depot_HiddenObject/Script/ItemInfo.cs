/*
 * Pairs a UI prefab with the item index it stands for; serializable so it can be edited in the
 * itemInfo array.
 */
using System;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    [Serializable]
    public class ItemInfo
    {
        public GameObject prefabs;
        public int index;
    }
}
