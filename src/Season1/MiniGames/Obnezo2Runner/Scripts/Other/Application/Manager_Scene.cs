/*
 * Links the runner scene to the story. It loads the shared scene-change asset in Awake, sets the
 * game status in OnEnable and again in Start, marks the runner's mission as assigned, and
 * registers which scene comes next. Unity calls these in Awake, OnEnable, Start order, so the
 * NestedMiniGame status set in OnEnable is overwritten in Start. GoToBusInSide is the win path: it
 * raises the win popup and records the mission result.
 */
using UnityEngine;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using static ZalvaFen.MissionAndItems.Missions;
using ZalvaFen.Scene;
using UnityEngine.SceneManagement;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Other.Application
{
    public class Manager_Scene : MonoBehaviour
    {
        public static Manager_Scene instance;
        /// <summary>
        /// Cast to an int and used as an index into the loaded mission list, so the enum order must
        /// match that list's order.
        /// </summary>
        [SerializeField] private MissionName missionName;
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        [Header("MiniGame In Story")] 
        [SerializeField] private SceneToLoad storySceneToLoad;
        [Header("MiniGame In Menu")] 
        [SerializeField] private SceneToLoad miniGameSceneToLoad;

        private ChangeSceneData changeSceneData;

        private const string SceneDataPath = "Scene/ChangeSceneData";

        private void OnEnable()
        {
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.NestedMiniGame;
        }

        public void Awake()
        {
            instance = this;
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }
        private void Start()
        {
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic,storySceneToLoad.posToLoad);
            missionsSource = Resources.Load<Missions>(MissionPath);
            if (!missionsSource.mission[(int)missionName].infoForMission.missionAssigned)
            {
                missionsSource.mission[(int)missionName].infoForMission.missionAssigned = true;
            }
            SetSceneToChange();
        }

        /// <summary>
        /// Reloads the active scene by its name, which restarts the run from a fresh scene load.
        /// </summary>
        private static void ReloadScene() => SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        public void GoToBusInSide()
        {
            GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 0f);
            changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone);

        }

        private void SetSceneToChange()
        {
            // Players who entered from the mini-game menu go to miniGameSceneToLoad's next scene.
            // Everyone else goes to the story's next scene.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange((int)storySceneToLoad.nextScene);
            }
            else
            {
                changeSceneData.sceneToChange((int)miniGameSceneToLoad.nextScene);
            }
        }
    }
}
