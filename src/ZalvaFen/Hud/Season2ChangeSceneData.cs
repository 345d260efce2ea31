/*
 * Carries a pending win result between scenes. SetWinStatus stores whether items were taken, the
 * mission and the item list. ItemTakenAndMissionStatus later reports this to Season2EventManager:
 * once per item when items were taken, otherwise once with item 0.
 */
using UnityEngine;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;

namespace ZalvaFen.Hud
{
    [CreateAssetMenu(fileName = "S2ChangeSceneData", menuName = "Data/Manager/S2SceneData")]
    public class Season2ChangeSceneData : ScriptableObject
    {
        public System.Action<int> sceneToChange;
        public System.Action<bool> lastMenuStatus;

        private Season2Missions.S2MissionName nameOfMission ;

        /// <summary>
        /// The initial four-element array is replaced on every SetWinStatus call, including with
        /// null when nameItem is omitted.
        /// </summary>
        Season2Missions.NameItem[] itemsName = new Season2Missions.NameItem[4];

        private bool itemIsTaken;
        
        public void SetWinStatus(bool isItemTaken , Season2Missions.S2MissionName missionName , Season2Missions.NameItem[] nameItem = null)
        {
            itemIsTaken = isItemTaken;
            nameOfMission = missionName;
            itemsName = nameItem;
        }

        public void ItemTakenAndMissionStatus()
        {
            if (itemIsTaken)
            {
                // For example, with mission M and items [A, B], SetMissionStatus is called with
                // (true, M, A) and then (true, M, B).
                foreach (var itemName in itemsName)
                {
                    Season2EventManager.Instance.SetMissionStatus(itemIsTaken, (int) nameOfMission, (int) itemName);
                }
            }
            else
            {
                Season2EventManager.Instance.SetMissionStatus(itemIsTaken, (int) nameOfMission, 0);
            }
        }
    }
}
