/*
 * Records a one-time checkpoint for the scene chosen in the inspector once a chosen mission is
 * marked done. SetMissionDone reads mission data that Awake loads from Resources. It writes the
 * checkpoint through PlayerPrefsManager. Alongside it, it stores a hyphen-joined list of the bit
 * positions set in the missionName flags, which ReturnSelectedElements extracts.
 */
using UnityEngine;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using System.Collections.Generic;

namespace ZalvaFen.Hud
{
    public class CheckPointStatus : MonoBehaviour
    {
        private static CheckPointStatus instance;

        [SerializeField]
        private ScenesList currentSceneToSave;

        [SerializeField]
        private Missions.MissionName lastMissionDoneToSave;

        [EnumFlags]
        [SerializeField]
        private Missions.MissionName missionName;

        private CheckpointLevels checkPointLevels;
        private const string CheckPointPath = "CheckPointItems";

        private Missions missions;
        private const string MissionPath = "Mission/MissionItems";
        /// <summary>
        /// Returns the cached instance, or searches the scene when none is cached yet; Start also
        /// assigns it, so calls made before Start rely on the search.
        /// </summary>
        public static CheckPointStatus Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<CheckPointStatus>();
                }

                return instance;
            }
        }

        /// <summary>
        /// Missions load in Awake so SetMissionDone can index them even if it runs before this
        /// component's Start.
        /// </summary>
        private void Awake()
        {
            missions = Resources.Load<Missions>(MissionPath);
        }

        private void Start()
        {
            instance = this;
            checkPointLevels = Resources.Load<CheckpointLevels>(CheckPointPath);
        }
        /// <summary>
        /// check if the mission is done and name of selected mission for save the progress
        /// </summary>
        public void SetMissionDone()
        {
            // Runs at most once per scene, because later calls fail the first condition once the
            // checkpoint status is set. The done flag is read at the array index equal to the
            // numeric value of lastMissionDoneToSave.
            if (!PlayerPrefsManager.GetCheckpointStatus(currentSceneToSave) && missions.mission[(int)lastMissionDoneToSave].infoForMission.missionIsDone)
            {
                PlayerPrefsManager.SetCheckpointStatus(currentSceneToSave);
                var mySelectedElement = "";

                for (int i = 0; i < ReturnSelectedElements().Count; i++)
                {
                    mySelectedElement +=  ReturnSelectedElements()[i] + "-";
                }
                // Drops the trailing hyphen, e.g. "0-2-" becomes "0-2"; with no flags set the
                // string stays empty and is saved as it is.
                if (mySelectedElement.Length > 0)
                {
                    mySelectedElement = mySelectedElement.Remove(mySelectedElement.Length - 1);
                }
                PlayerPrefsManager.SetSceneForUnlockLevel(currentSceneToSave, mySelectedElement);
            }
        }
        /// <summary>
        /// Calculate the selected elements and send it back
        /// </summary>
        /// <returns> Indexes of selected elements </returns>
        private List<int> ReturnSelectedElements()
        {
            var selectedElementPool = new List<int>();
            // Tests one bit per enum member, so a flags value of 5 (binary 101) yields [0, 2];
            // bits beyond the member count are not read.
            for (int i = 0; i < System.Enum.GetValues(typeof(Missions.MissionName)).Length; i++)
            {
                int layer = 1 << i;
                if (((int)missionName & layer) != 0)
                {
                    selectedElementPool.Add(i);
                }
            }
            return selectedElementPool;
        }
    } 
}
