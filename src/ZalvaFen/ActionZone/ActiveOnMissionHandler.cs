/*
 * The Season 2 version of ActiveOnMission, driven by a Season2ActionManager and by arrays of
 * S2MissionName instead of flags. At Start it shows the box if any listed enable mission is done,
 * then hides it if any listed disable mission is done. After that, two handlers on the refresh
 * event show or hide the box when one particular mission is reported. Both handlers are removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class ActiveOnMissionHandler : MonoBehaviour
    {
        [SerializeField]
        private bool hasActionManager;

        [SerializeField]
        private bool hasActiveManager;

        [SerializeField]
        private Season2ActionManager actionManager;
        public Season season;

        public bool needMissionDoneToEnable;
        public bool disableWhenMissionDone;

        /// <summary>
        /// Each entry's underlying enum value is used directly as an index into s2Mission.
        /// </summary>
        [SerializeField]
        private Season2Missions.S2MissionName[ ] s2MissionNameToEnable;

        [SerializeField]
        private Season2Missions.S2MissionName[ ] s2MissionNameToDisable;
        public Season2Missions.S2MissionName s2MissionToEnableOnAction;
        public Season2Missions.S2MissionName s2MissionToDisableOnAction;

        private readonly List<int> indexOfEnable = new List<int>();
        private readonly List<int> indexOfDisable = new List<int>();

        void Start()
        {
            EnableOnMissionDone();
            DisableOnMissionDone();
            // EnableOnMission2 is added first and runs first, so if both action missions hold the
            // same value, a refresh shows and then hides the box, and it stays hidden.
            actionManager.MyMissions.refresh += EnableOnMission2;
            actionManager.MyMissions.refresh += DisableOnMission2;
        }

        void OnDestroy()
        {
            actionManager.MyMissions.refresh -= EnableOnMission2;
            actionManager.MyMissions.refresh -= DisableOnMission2;
        }

        private void EnableOnMission2(Season2Missions.S2MissionName missionName)
        {
            // Only the GameObject is activated here; ActionBoxIsEnabled is left unchanged, unlike
            // the Start path.
            if (missionName == s2MissionToEnableOnAction)
                actionManager.actionBox.SetActive(true);
        }

        private void DisableOnMission2(Season2Missions.S2MissionName missionName)
        {
            if (missionName == s2MissionToDisableOnAction)
                actionManager.actionBox.SetActive(false);
        }

        private void EnableOnMissionDone()
        {
            if (!needMissionDoneToEnable)
                return;

            // With an empty array the loop body never runs and the box is not touched.
            for (int i = 0; i < ReturnSelectedElementsForEnable().Count; i++)
            {
                indexOfEnable.Add(ReturnSelectedElementsForEnable()[ i ]);
                if (actionManager.MyMissions.s2Mission[ indexOfEnable[ i ] ].infoForMission.missionIsDone)
                {
                    actionManager.ActionBoxIsEnabled = true;
                    actionManager.actionBox.SetActive(true);
                }
            }
        }

        private void DisableOnMissionDone()
        {
            if (!disableWhenMissionDone)
                return;

            for (int i = 0; i < ReturnSelectedElementsForDisable().Count; i++)
            {
                indexOfDisable.Add(ReturnSelectedElementsForDisable()[ i ]);
                if (actionManager.MyMissions.s2Mission[ indexOfDisable[ i ] ].infoForMission.missionIsDone)
                {
                    actionManager.ActionBoxIsEnabled = false;
                    actionManager.actionBox.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Two entries with underlying values 3 and 7 give the list [3, 7].
        /// </summary>
        private List<int> ReturnSelectedElementsForEnable()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < s2MissionNameToEnable.Length; i++)
                list.Add((int)s2MissionNameToEnable[ i ]);
            return list;
        }

        private List<int> ReturnSelectedElementsForDisable()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < s2MissionNameToDisable.Length; i++)
                list.Add((int)s2MissionNameToDisable[ i ]);
            return list;
        }
    }
}
