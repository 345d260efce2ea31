/*
 * Marks the manager's missionNameToDone as done in the Missions asset (the enum value is the array
 * index) and ticks it on the tablet. If refreshOnMissionDone is set, it raises the refresh event
 * so listeners such as ActiveOnMission can react.
 */
using ZalvaFen.Managers;

namespace ZalvaFen.ActionZone
{
    public static class DoneMission
    {
        public static void DoneCurrentMission(ActionManager actionManager)
        {
            actionManager.MyMissions.mission[ (int)actionManager.missionNameToDone ].infoForMission.missionIsDone = true;
            GameManager.Instance.missionInformationOnTablet.checkSelectedMission((int)actionManager.missionNameToDone);
            if (actionManager.refreshOnMissionDone)
                actionManager.MyMissions.refresh(actionManager.missionNameToDone);
        }
    }
}
