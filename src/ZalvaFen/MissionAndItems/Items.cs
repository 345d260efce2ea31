/*
 * Asset listing pickup items, each with a name from its own three-value enum, an icon, a taken
 * flag and a no-need flag.
 */
using System;
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class Items : ScriptableObject
    {
        public MyItem[] items;

        [Serializable]
        public class MyItem
        {
            public NameItem name;
            public Sprite icon;
            public bool itemIsTaken;
            public bool noNeedItem;
        }

        public enum NameItem
        {
            None,
            StockRoomKey,
            GarageRoomKey
        }
    }
}
