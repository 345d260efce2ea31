/*
 * Lists active missions as lines on a tablet UI, each line a MissionControllerOnUi whose text is
 * empty while the line is free. Other code drives it through the public UnityAction fields, which
 * get their handlers only in Start. Adding loads the season's mission asset from Resources, fills
 * the first free line, records that line's mission index in lineIndex and sets the mission's
 * missionAssigned flag so it is not shown twice. Removing and clearing empty lines, and checking
 * ticks the lines holding a given mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.MissionAndItems
{
    public class MissionInformationOnTablet : MonoBehaviour
    {
        /// <summary>
        /// Texts of the missions now shown; removal finds an entry by the line's text.
        /// </summary>
        public List<string> missionInfos;


        /// <summary>
        /// Per line, the index of the mission shown there; it must be at least as long as
        /// missionControllersOnUi. Clearing a line leaves its value in place.
        /// </summary>
        [SerializeField] private int[] lineIndex;
        [SerializeField] private MissionControllerOnUi[] missionControllersOnUi;


        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        public UnityAction<int> addSelectedMission;
        public UnityAction<int> removeSelectedMission;
        public UnityAction<int> checkSelectedMission;
        public UnityAction clearMission;

        #region Season2

        private Season2Missions s2missionsSource;
        private const string S2MissionPath = "Mission/S2MissionItems";
        public UnityAction<int> addSeason2SelectedMission;

        #endregion

        /// <summary>
        /// Season-two missions placed since the last clear; once it reaches 4, the next new
        /// season-two mission wipes all lines first.
        /// </summary>
        private int missionCount;

        private void Start()
        {
            addSelectedMission += AddMissions;
            addSeason2SelectedMission += AddSeason2Missions;
            removeSelectedMission += RemoveMission;
            checkSelectedMission += CheckMission;
            clearMission += ClearMissions;
        }


        private void AddMissions(int index)
        {
            missionsSource = Resources.Load<Missions>(MissionPath);

            // If every line already has text, nothing is added.
            for (var i = 0; i < missionControllersOnUi.Length; i++)
            {
                if (missionControllersOnUi[i].text.text != string.Empty) continue;
                // The flag lives on the loaded asset, and neither RemoveMission nor ClearMissions
                // resets it, so a mission comes through here at most once unless other code clears
                // the flag.
                if (missionsSource.mission[index].infoForMission.missionAssigned) return;
                missionInfos.Add(missionsSource.mission[index].infoForMission.missionInfo);
                missionControllersOnUi[i].GetText(missionsSource.mission[index].infoForMission.missionInfo);
                lineIndex[i] = index;
                missionsSource.mission[index].infoForMission.missionAssigned = true;
                return;
            }
        }

        private void AddSeason2Missions(int index)
        {
            s2missionsSource = Resources.Load<Season2Missions>(S2MissionPath);

            for (var i = 0; i < missionControllersOnUi.Length; i++)
            {
                // Below 4, this works like AddMissions but also counts the placement.
                if (missionCount < 4)
                {
                    if (missionControllersOnUi[i].text.text != string.Empty) continue;
                    if (s2missionsSource.s2Mission[index].infoForMission.missionAssigned) return;
                    missionInfos.Add(s2missionsSource.s2Mission[index].infoForMission.missionInfo);
                    missionControllersOnUi[i].GetText(s2missionsSource.s2Mission[index].infoForMission.missionInfo);
                    lineIndex[i] = index;
                    s2missionsSource.s2Mission[index].infoForMission.missionAssigned = true;
                    missionCount++;
                    return;
                }

                if (s2missionsSource.s2Mission[index].infoForMission.missionAssigned) return;
                for (var k = 0; k < lineIndex.Length; k++)
                {
                    lineIndex[k] = 0;
                }

                missionCount = 0;
                ClearMissions();
                AddSeason2Missions(index);
            }
        }

        private void RemoveMission(int index)
        {
            // index is a line position, not a mission index. The count drops only when the line's
            // text was actually found in missionInfos.
            if (missionInfos.Remove(missionControllersOnUi[index].text.text) && missionCount > 0) missionCount--;
            missionControllersOnUi[index].ClearText(string.Empty);
            missionControllersOnUi[index].SetIconActiveStatus(false);
        }


        private void ClearMissions()
        {
            missionInfos.Clear();
            missionCount = 0;
            for (var i = 0; i < missionControllersOnUi.Length; i++)
            {
                missionControllersOnUi[i].ClearText(string.Empty);
                missionControllersOnUi[i].SetIconActiveStatus(false);
            }
        }

        /// <summary>
        /// index is a mission index; every line whose lineIndex equals it gets its check icon, so
        /// one call can tick several lines.
        /// </summary>
        private void CheckMission(int index)
        {
            for (var i = 0; i < missionControllersOnUi.Length; i++)
                if (lineIndex[i] == index)
                    missionControllersOnUi[i].SetIconActiveStatus(true);
        }
    }
}
