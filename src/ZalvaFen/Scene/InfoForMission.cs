/*
 * Per-mission state inside each Missions entry: which mission it is, done flag, tablet text, and
 * the assigned flag MissionInformationOnTablet sets.
 */
using static ZalvaFen.MissionAndItems.Missions;
using UnityEngine;

namespace ZalvaFen.Scene
{
    [System.Serializable]
    public class InfoForMission
    {
        public MissionName nameOfMission;
        public bool missionIsDone;
        [Space] public string missionInfo;

        public bool missionAssigned;
    }
}
