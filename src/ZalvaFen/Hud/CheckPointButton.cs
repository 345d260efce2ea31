/*
 * Restores game state when a checkpoint button is clicked: it plays a sound, requests the
 * checkpoint scene, then clears the tablet's missions and the inventory. If a checkpoint is
 * recorded for that scene, it rewrites the mission asset so that only the missions listed in the
 * saved unlock string count as done and assigned with all their items taken. It then clears the
 * saved camera zoom, camera position and bus-inside caches and switches the listed materials to
 * the Spine/Skeleton shader.
 */
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class CheckPointButton : MonoBehaviour
    {
        /// <summary>
        /// Set by CheckPointMenu when this slot is filled; it picks both the scene to load and the
        /// saved progress to restore.
        /// </summary>
        public ScenesList sceneName;
        [SerializeField] private AudioData buttonFx;
        public Button button;
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        public Material[] Materials;

        private void Start()
        {
            button.onClick.AddListener(LoadCheckPoint);
        }

        void LoadCheckPoint()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            GameManager.Instance.sceneController.LoadNextScene((int)sceneName, 0);
            GetCheckPointStatus();
        }

        private void GetCheckPointStatus()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            GameManager.Instance.missionInformationOnTablet.clearMission();
            GameManager.Instance.inventory.ClearItems();
            if (PlayerPrefsManager.GetCheckpointStatus(sceneName))
            {
                // Every mission is reset first so that flags set beyond the checkpoint do not
                // survive the restore.
                for (int i = 0; i < missionsSource.mission.Length; i++)
                {

                    missionsSource.mission[i].infoForMission.missionIsDone = false;
                    missionsSource.mission[i].infoForMission.missionAssigned = false;
                    for (int j = 0; j < missionsSource.mission[i].items.Length; j++)
                    {

                        missionsSource.mission[i].items[j].itemIsTaken = false;
                    }
                }
                // The saved string is mission indices joined by '-', as CheckPointHandler stores
                // it; "0-2" marks missions 0 and 2 done and assigned, with every one of their
                // items taken.
                string[] sceneSPlit = PlayerPrefsManager.GetSceneForUnlockLevel(sceneName).Split('-');

                for (int i = 0; i < sceneSPlit.Length; i++)
                {
                    missionsSource.mission[int.Parse(sceneSPlit[i])].infoForMission.missionIsDone = true;
                    missionsSource.mission[int.Parse(sceneSPlit[i])].infoForMission.missionAssigned = true;
                    for (int j = 0; j < missionsSource.mission[int.Parse(sceneSPlit[i])].items.Length; j++)
                    {
                        missionsSource.mission[int.Parse(sceneSPlit[i])].items[j].itemIsTaken = true;
                    }

                }
                
                PlayerPrefsManager.ClearZoomCameraCache();
                PlayerPrefsManager.ClearPositionCameraCache();
                PlayerPrefsManager.ClearBusInsideCache();

                for (int i = 0; i < Materials.Length; i++)
                {
                    Materials[i].shader = Shader.Find("Spine/Skeleton");
                }

            }

        }

    }
}
