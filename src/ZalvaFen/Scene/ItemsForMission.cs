/*
 * One item a season-one mission lists: which item, its icon and a taken flag.
 */
using static ZalvaFen.MissionAndItems.Missions;
using UnityEngine;

namespace ZalvaFen.Scene
{
    [System.Serializable]
    public class ItemsForMission
    {
        public NameItem itemsName;
        public Sprite itemsIcon;
        public bool itemIsTaken;
    }
}
