/*
 * Shows or hides a group of contact persons at scene start, depending on whether chosen missions
 * are done. Start loads the mission asset, runs the enable check, then the disable check. Because
 * disabling runs second, it wins when both flags are set and both missions are done. If neither
 * check applies, the objects keep their scene state.
 */
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2ContactPersonControl : MonoBehaviour
    {
        [SerializeField] 
        private string missionPath = "Mission/S2MissionItems";
        public  Season    season;
        
        
        
        /// <summary>
        /// Loaded in Start; both checks read it and must run after the load.
        /// </summary>
        private Season2Missions myMissions;
        
        
        
        [SerializeField]
        private bool enableWhenLastMissionDone;
        [SerializeField]
        private Season2Missions.S2MissionName s2MissionNameToEnable;
        [SerializeField]
        private bool disableWhenLastMissionDone;
        [SerializeField]
        private Season2Missions.S2MissionName s2MissionNameToDisable;
        
        [SerializeField]
        private GameObject[] contactPersons;

        private void Start()
        {
            myMissions = Resources.Load<Season2Missions>(missionPath); 
            EnableOnMissionDone();
            DisableOnMissionDone();
        }

        private void EnableOnMissionDone()
        {
            if(!enableWhenLastMissionDone)
                return;
            
            // The enum value cast to int indexes s2Mission, so the enum order must match the array
            // order.
            if (myMissions.s2Mission[(int) s2MissionNameToEnable].infoForMission.missionIsDone)
            {
                SetActivePerson(true);
            }
        }

        private void DisableOnMissionDone()
        {
            if(!disableWhenLastMissionDone)
                return;
            
            if (myMissions.s2Mission[(int) s2MissionNameToDisable].infoForMission.missionIsDone)
            {
                SetActivePerson(false);
            }
        }

        private void SetActivePerson(bool active)
        {
            for (int i = 0; i < contactPersons.Length; i++)
            {
                contactPersons[i].SetActive(active);
            }
        }
    }
}
