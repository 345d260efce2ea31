/*
 * Season-two mission state: which mission, done flag, tablet text, and the assigned flag
 * MissionInformationOnTablet sets once the mission is shown.
 */
using static ZalvaFen.MissionAndItems.Season2Missions;
using UnityEngine;

namespace ZalvaFen.Scene
{
    [System.Serializable]
    public class S2InfoForMission
    {
        public S2MissionName s2MissionName;
        public bool missionIsDone;
        [Space] public string missionInfo;

        public bool missionAssigned;
    }
}
