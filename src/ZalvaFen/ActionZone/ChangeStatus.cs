/*
 * Each time the object is enabled, checks one mission: if it is done but not yet marked as
 * assigned, the game status is switched to gameStatus and the mission is marked as assigned.
 */
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class ChangeStatus : MonoBehaviour
    {
        [SerializeField]
        private GameStatus gameStatus;

        [SerializeField]
        private Missions.MissionName missionName;

        private Missions missionsSource;

        private const string MissionPath = "Mission/MissionItems";

        void OnEnable()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            if (missionsSource.mission[ (int)missionName ].infoForMission.missionIsDone && !missionsSource.mission[ (int)missionName ].infoForMission.missionAssigned)
            {
                GameStatusData.Instance.responseGameStatus(gameStatus, 0.0f);
                GameStatusData.Instance.CurrentGameStatus = gameStatus;
                // The assigned mark makes later enables skip the status change, so it happens once
                // for each mission.
                missionsSource.mission[ (int)missionName ].infoForMission.missionAssigned = true;
            }
        }
    }
}
