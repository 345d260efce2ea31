/*
 * Runs the season-two hidden-object game as a singleton. Awake loads mission and scene data from
 * the Resources paths set in the inspector. Start logs the play start time to analytics, reports
 * the season and game status, stores next-scene information and subscribes to the scene-change
 * event. Play begins once the camera zoom finishes. Win records the result and logs the end time,
 * and when the game moves on, the mission status is sent to the event manager for each item to
 * take.
 */
using ZalvaFen;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.SearchObject.Script
{
    public class Season2SearchObjectLevelManager : MonoBehaviourSingleton<Season2SearchObjectLevelManager>
    {
        [SerializeField] private Season2CameraController cameraController;

        private Season2Missions missionsSource;

        [SerializeField] private string missionPath = "Mission/S2MissionItems";

        [Header("MiniGame In Story")]
        [SerializeField] private Season2SceneToLoad storySceneToLoad;


        [SerializeField] private string sceneDataPath = "Scene/S2ChangeSceneData";


        [SerializeField] private Missions.NameItem nameItem;
        
        private Season2ChangeSceneData changeSceneData;
        
        [Space]
        [SerializeField] private CameraStatus cameraStatus;

        [SerializeField] private Season2Missions.NameItem[] itemToTake;

        public bool CanPlay { get; private set; }


        /// <summary>
        /// The data is loaded in Awake so it is ready before any Start runs, including this
        /// object's SetSceneToChange.
        /// </summary>
        public override void Awake()
        {
            missionsSource = Resources.Load<Season2Missions>(missionPath);
            changeSceneData = Resources.Load<Season2ChangeSceneData>(sceneDataPath);
        }

        private void Start()
        {
            // The analytics label is the name of the ScenesList entry for the next-scene number
            // held in PlayerPrefs; Win logs the same label at the end.
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.Start,
                ((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);

            GameStatusData.Instance.responseToSeason.Invoke(storySceneToLoad.season);
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;

            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);

            // A scene that sets no items to take has none.
            itemToTake = itemToTake ?? new Season2Missions.NameItem[] { };
            
            SetSceneToChange();
            GameManager.Instance.goNextScene += SetCameraForNextScene;
        }

        private void SetSceneToChange()
        {
            // Only an unfinished mission points the scene change at nextScene.
            if (missionsSource.s2Mission[(int) storySceneToLoad.s2MissionHasDone].infoForMission.missionIsDone) return;
            changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
        }

        private void Update()
        {
            if (CanPlay) return;

            if (cameraController.ZoomIsDone)
            {
                CanPlay = true;
            }
        }
        
        public void Win()
        {
            // The win flag is true only when nameItem is not its zero value, and the array length
            // equals its number; for example, a value of 2 gives true and a two-element array.
            changeSceneData.SetWinStatus(nameItem != 0, storySceneToLoad.s2MissionHasDone,
                new Season2Missions.NameItem[(int) nameItem]);
            GameManager.Instance.missionInformationOnTablet.checkSelectedMission((int) storySceneToLoad.s2MissionHasDone);

            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0f);

            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End,
                ((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
        }

        private void SetCameraForNextScene()
        {
            cameraStatus.SetStatusForNextScene();
            // Each item to take marks the mission done for that item; with no items, the mission
            // is reported as not done.
            if (itemToTake.Length > 0)
            {
                for (var i = 0; i < itemToTake.Length; i++)
                {
                    var nameItem = itemToTake[i];
                    Season2EventManager.Instance.SetMissionStatus(true, (int) storySceneToLoad.s2MissionHasDone,
                        (int) nameItem);
                }
            }
            else
            {
                Season2EventManager.Instance.SetMissionStatus(false, (int) storySceneToLoad.s2MissionHasDone);
            }
        }
    }
}
