/*
 * Records missions the character completes and hands their items to the inventory. Start loads the
 * mission asset into a static field, so SetMissionStatus and GetSprite work only after some
 * EventManager has started. Each item granted is appended to the static ItemName list, which
 * GetSprite indexes to find that item's icon across the items of every mission.
 */
using System.Collections.Generic;
using System.Linq;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class EventManager : MonoBehaviour
    {
        #region Variables

        private bool isMissionDone;
        private string currentEvent;
        private const string ItemPath = "Items";

        //Used for the missions
        private static Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        /// <summary>
        /// Static, so it outlives scenes and instances; items are appended in the order they are
        /// granted, and this class never removes them.
        /// </summary>
        public static List<Missions.NameItem> ItemName = new List<Missions.NameItem>();
        private static Missions.MissionName MissionName { get; set; }

        #endregion

        #region Unity api

        private void Start()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
        }

        #endregion

        #region Public Method

        public static Sprite GetSprite(int index)
        {
            // Throws if index is out of range or if no mission item has that name, because First
            // has no fallback.
            return missionsSource.mission.SelectMany(mission => mission.items).First(item => item.itemsName == ItemName[index]).itemsIcon;
        }

        //---------------------- Missions --
        //When character stepped on specific event ,then add the correct parameter.
        //  -- param : itemIsTaken->bool, missionIndexToDone->int , itemIndex->int.
        public void SetMissionStatus(bool itemIsTaken, int missionIndexToDone, int itemIndex)
        {
            // A mission is handled only once; calling again for a mission already marked done
            // changes nothing.
            if (!missionsSource.mission[missionIndexToDone].infoForMission.missionIsDone)
            {
                // Set before the loop, so the mission counts as done even when all its items are
                // None.
                missionsSource.mission[missionIndexToDone].infoForMission.missionIsDone = true;
                for (int i = 0; i < missionsSource.mission[missionIndexToDone].items.Length; i++)
                {
                    if (missionsSource.mission[missionIndexToDone].items[i].itemsName !=
                        Missions.NameItem.None)
                    {
                        PlayerPrefsManager.SetItem((int) missionsSource.mission[missionIndexToDone].items[i].itemsName);
                        MissionName =
                            missionsSource.mission[missionIndexToDone].infoForMission.nameOfMission;
                        // Added before AddItem is called, so the new entry is already in the list
                        // during that call.
                        ItemName.Add(missionsSource.mission[missionIndexToDone].items[i].itemsName);
                        GameManager.Instance.inventory.AddItem();
                        missionsSource.mission[missionIndexToDone].items[i].itemIsTaken = itemIsTaken;
                    }
                }
            }
        }

        #endregion
    }
}
