/*
 * Button that jumps to a Season 2 checkpoint scene. Start wires the click and can optionally
 * reassign a shader on the listed materials. A click plays a sound, requests the scene load, then
 * rebuilds the mission state. It clears the tablet missions and Season 2 items, and if the
 * checkpoint is recorded it resets every mission, marks the saved ones done, clears the camera and
 * bus caches and stores the character position.
 */
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class Season2CheckPointButton : MonoBehaviour
    {
        public ScenesList sceneName;
        [SerializeField] private ScenePos scenePos;
        [SerializeField] private AudioData buttonFx;
        public Button button;
        private Season2Missions missionsSource;
        private const string MissionPath = "Mission/S2MissionItems";

        [SerializeField] private bool changeMainCharacterShader;
        [SerializeField] private string shaderPath;
        public Material[] materials;
        
        private void Start()
        {
            button.onClick.AddListener(LoadCheckPoint);

            if (changeMainCharacterShader)
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    // Every listed material gets the same shader, looked up by the name in
                    // shaderPath.
                    materials[i].shader = Shader.Find(shaderPath);
                }
            }
        }

        private void LoadCheckPoint()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0f);
            // The load is requested with no delay, and the mission state is rebuilt in the same
            // call right after it.
            GameManager.Instance.sceneController.LoadNextScene((int) sceneName, 0f);
            GetCheckPointStatus();
        }

        private void GetCheckPointStatus()
        {
            missionsSource = Resources.Load<Season2Missions>(MissionPath);
            
            GameManager.Instance.missionInformationOnTablet.clearMission();
            GameManager.Instance.inventory.ClearSeason2Items();
            
            // When no checkpoint is recorded, only the tablet missions and Season 2 items are
            // cleared, and the missions keep their current flags.
            if (PlayerPrefsManager.GetCheckpointStatus(sceneName))
            {
                // The first pass resets every mission, so that only the missions in the saved list
                // end up done.
                for (int i = 0; i < missionsSource.s2Mission.Length; i++)
                {
                    missionsSource.s2Mission[i].infoForMission.missionIsDone = false;
                    missionsSource.s2Mission[i].infoForMission.missionAssigned = false;
                    for (int j = 0; j < missionsSource.s2Mission[i].items.Length; j++)
                    {
                        missionsSource.s2Mission[i].items[j].itemIsTaken = false;
                    }
                }
                // The saved value is a hyphen-separated list of mission indices. For example,
                // "0-3-4" marks missions 0, 3 and 4 as done and assigned, with all of their items
                // taken.
                string[] cutPoint = PlayerPrefsManager.GetSceneForUnlockLevel(sceneName).Split('-');
                for (int i = 0; i < cutPoint.Length; i++)
                {
                    missionsSource.s2Mission[int.Parse(cutPoint[i])].infoForMission.missionIsDone = true;
                    missionsSource.s2Mission[int.Parse(cutPoint[i])].infoForMission.missionAssigned = true;
                    for (int j = 0; j < missionsSource.s2Mission[int.Parse(cutPoint[i])].items.Length; j++)
                    {
                        missionsSource.s2Mission[int.Parse(cutPoint[i])].items[j].itemIsTaken = true;
                    }
                }
                PlayerPrefsManager.ClearZoomCameraCache();
                PlayerPrefsManager.ClearPositionCameraCache();
                PlayerPrefsManager.ClearBusInsideCache();
                // The scenePos enum is stored as its integer value.
                PlayerPrefsManager.SetCharacterPos((int) scenePos);
            }
        }
    }
}
