/*
 * Records a season 2 checkpoint once. SetMissionDone checks that the scene's checkpoint is not
 * saved yet and that the configured last mission is done in the loaded mission asset. It then
 * saves the checkpoint flag and the list of configured mission indices for that scene.
 * Season2LevelController calls it from Start when a level is marked for checkpoint saving.
 */
using System.Collections.Generic;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class CheckPointHandler : MonoBehaviourSingleton<CheckPointHandler>
    {
        [SerializeField] private ScenesList currentSceneToSave;
        [SerializeField] private S2MissionName s2LastMissionDoneToSave;
        [SerializeField] private S2MissionName[] s2MissionNames;
        private CheckpointLevels checkPointLevels;
        private const string CheckPointPath = "CheckPointItems";
        private Season2Missions missions;
        private const string MissionPath = "Mission/S2MissionItems";

        public override void Awake()
        {
            // Loading in Awake makes the mission asset available before any Start calls
            // SetMissionDone.
            missions = Resources.Load<Season2Missions>(MissionPath);
        }

        private void Start()
        {
            checkPointLevels = Resources.Load<CheckpointLevels>(CheckPointPath);
        }

        public void SetMissionDone()
        {
            if (!PlayerPrefsManager.GetCheckpointStatus(currentSceneToSave)
                && missions.s2Mission[(int) s2LastMissionDoneToSave].infoForMission.missionIsDone)
            {
                PlayerPrefsManager.SetCheckpointStatus(currentSceneToSave);
                
                // For example, indices 1, 3 and 4 build "1-3-4-", and the trailing dash is then
                // dropped to store "1-3-4".
                var scene = "";
                for (int i = 0; i < ReturnSelectedElements().Count; i++)
                {
                    scene = scene + ReturnSelectedElements()[i] + "-";
                }
                scene = scene.Remove(scene.Length - 1);
                PlayerPrefsManager.SetSceneForUnlockLevel(currentSceneToSave, scene);
            }

        }

        /// <summary>
        /// Casts each configured mission name to its enum value, keeping inspector order.
        /// </summary>
        private List<int> ReturnSelectedElements()
        {
            List<int> selectedElements = new List<int>();
            for (int i = 0; i < s2MissionNames.Length; i++)
            {
                selectedElements.Add((int)s2MissionNames[i]);
            }
            return selectedElements;
        }
    }
}
