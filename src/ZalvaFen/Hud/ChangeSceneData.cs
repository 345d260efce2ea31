/*
 * Shared asset that holds a pending win result and later reports it to the event manager:
 * SetWinStatus stores whether items were taken, for which mission and which items, and
 * ItemTakenAndMissionStatus replays that. It also exposes two delegates, for a scene index and a
 * menu status, that other scripts can subscribe to and invoke.
 */
using System;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Missions;
using UnityEngine;

namespace ZalvaFen.Hud
{
    [CreateAssetMenu(fileName = "ChangeSceneData", menuName = "Data/Manager/SceneData")]
    public class ChangeSceneData : ScriptableObject
    {
        public Action<int> sceneToChange;
        public Action<bool> lastMenuStatus;
        
        private NameItem[] itemsName=new NameItem[4];
        MissionName nameOfMission;
        bool itemIsTaken = false;
        
        public void SetWinStatus( bool isItemTaken, MissionName missionName,  NameItem[] nameItem = null)
        {
            itemIsTaken = isItemTaken;
            nameOfMission = missionName;
            itemsName = nameItem;
        }
        
        public void ItemTakenAndMissionStatus()
        {
            if (itemIsTaken)
            {
                // One SetMissionStatus call is made per stored item; when no item was taken a
                // single call passes item 0.
                for (int i = 0; i < itemsName.Length; i++)
                {
                    NameItem itemName = itemsName[i];
                    GameManager.Instance.eventManager.SetMissionStatus(itemIsTaken, (int) nameOfMission, (int)itemName);
                }
            }
            else
            {
                GameManager.Instance.eventManager.SetMissionStatus(itemIsTaken, (int) nameOfMission, 0);
            }
        }
    }
}
