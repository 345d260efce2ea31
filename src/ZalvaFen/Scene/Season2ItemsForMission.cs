/*
 * One item a season-two mission lists: which season-two item, its icon and a taken flag.
 */
using static ZalvaFen.MissionAndItems.Season2Missions;
using UnityEngine;

namespace ZalvaFen.Scene
{
    [System.Serializable]
    public class Season2ItemsForMission
    {
        public NameItem itemsName;
        public Sprite itemsIcon;
        public bool itemIsTaken;
    }
}
