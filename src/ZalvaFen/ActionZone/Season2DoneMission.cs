/*
 * Marks the manager's s2MissionNameToDone mission done in the loaded mission data, asks the tablet
 * to check it off, and invokes the mission data's refresh callback if refreshOnMissionDone is set.
 */
using ZalvaFen.Managers;

namespace ZalvaFen.ActionZone
{
    public static class Season2DoneMission
    {
        public static void DoneCurrentMission(Season2ActionManager actionManager)
        {
            // Index cast from the enum; MyMissions must have been loaded by the manager's Awake.
            actionManager.MyMissions.s2Mission[(int)actionManager.s2MissionNameToDone].infoForMission.missionIsDone = true;
            GameManager.Instance.missionInformationOnTablet.checkSelectedMission.Invoke((int)actionManager.s2MissionNameToDone);
            if (actionManager.refreshOnMissionDone)
            {
                actionManager.MyMissions.refresh?.Invoke(actionManager.s2MissionNameToDone);
            }
        }
    }
}
