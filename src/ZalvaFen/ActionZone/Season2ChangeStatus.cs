/*
 * When the scene starts, if the configured mission is already done, broadcasts the configured game
 * status and stores it as the current status.
 */
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class Season2ChangeStatus : MonoBehaviour
    {
        [SerializeField] private string missionPath = "Mission/S2MissionItems";
        [SerializeField] private GameStatus gameStatus;
        [SerializeField] private Season2Missions.S2MissionName missionName;
        private Season2Missions missionsSource;
        
        private void OnEnable()
        {
            // OnEnable runs before Start, so the mission data is loaded by the time Start reads
            // it.
            missionsSource = Resources.Load<Season2Missions>(missionPath);
        }

        private void Start()
        {
            // The enum value is cast to an index, so the S2MissionName order must match the
            // s2Mission array order.
            if (missionsSource.s2Mission[(int)missionName].infoForMission.missionIsDone)
            {
                GameStatusData.Instance.responseGameStatus.Invoke(gameStatus,0);
                GameStatusData.Instance.CurrentGameStatus = gameStatus;
            }
        }
    }
}
