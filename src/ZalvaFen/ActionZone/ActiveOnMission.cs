/*
 * Shows or hides the manager's action box at Start according to which missions are done, reading
 * the mission sets from bit-flag fields. The enable check runs before the disable check, so when
 * both find a done mission the box ends up hidden. Later, the Missions refresh event hides the box
 * when it reports missionToDisableOnAction. The handler is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class ActiveOnMission : MonoBehaviour
    {
        [SerializeField]
        private ActionManager actionManager;

        public bool needMissionDoneToEnable;
        [EnumFlags]
        [SerializeField]
        private Missions.MissionName missionNameToEnable;

        public bool disableWhenMissionDone;
        [EnumFlags]
        [SerializeField]
        private Missions.MissionName missionNameToDisable;
        public Missions.MissionName missionToDisableOnAction;

        /// <summary>
        /// These index lists are filled only during Start.
        /// </summary>
        private readonly List<int> indexOfEnable = new List<int>();
        private readonly List<int> indexOfDisable = new List<int>();

        void Start()
        {
            EnableOnMissionDone();
            DisableOnMissionDone();
            actionManager.MyMissions.refresh += Disable;
        }

        void OnDestroy()
        {
            actionManager.MyMissions.refresh -= Disable;
        }

        private void Disable(Missions.MissionName missionName)
        {
            if (missionName == missionToDisableOnAction)
                actionManager.actionBox.SetActive(false);
        }

        private void EnableOnMissionDone()
        {
            if (!needMissionDoneToEnable)
                return;

            // The flag decoding is run again on each pass and gives the same list each time.
            for (int i = 0; i < ReturnSelectedElements(missionNameToEnable).Count; i++)
            {
                indexOfEnable.Add(ReturnSelectedElements(missionNameToEnable)[ i ]);
                // Any done mission in the set is enough to show the box; if none is done, the box
                // is left as it was.
                if (actionManager.MyMissions.mission[ indexOfEnable[ i ] ].infoForMission.missionIsDone)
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

            for (int i = 0; i < ReturnSelectedElements(missionNameToDisable).Count; i++)
            {
                indexOfDisable.Add(ReturnSelectedElements(missionNameToDisable)[ i ]);
                if (actionManager.MyMissions.mission[ indexOfDisable[ i ] ].infoForMission.missionIsDone)
                {
                    actionManager.ActionBoxIsEnabled = false;
                    actionManager.actionBox.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Turns a flag value into bit positions that are used as indexes into the mission array.
        /// For example, a value with bits 0 and 2 set (5) yields [0, 2]. Only as many bits as the
        /// enum has values are tested.
        /// </summary>
        private static List<int> ReturnSelectedElements(Missions.MissionName missionToAction)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < Enum.GetValues(typeof(Missions.MissionName)).Length; i++)
            {
                int missionFlag = 1 << i;
                if ((missionToAction & (Missions.MissionName)missionFlag) != 0)
                    list.Add(i);
            }

            return list;
        }
    }
}
