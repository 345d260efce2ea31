/*
 * Runs the in-bus mini-game hub. Four buttons each load one mini-game scene, and an end button
 * closes out all four. Start sets up scene and game status, loads the Missions asset, and counts
 * how many of the four missions are assigned. The end button is enabled only if more than one is
 * assigned. The first visit plays a start clip and then animates the buttons in; later visits jump
 * the buttons straight into place. Ending waits for the confirm sound, moves to the next scene,
 * and marks every one of the four missions done, both in the asset and in PlayerPrefs.
 */
using System.Collections;
using ZalvaFen;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.BusInside.Script
{
    public class BusMiniGameController : MonoBehaviour
    {
        [SerializeField] private Button loadGameNamButton;
        [SerializeField] private Button loadSamePicButton;
        [SerializeField] private Button loadRunnerButton;
        [SerializeField] private Button loadPlumperButton;
        [SerializeField] private Button endGamesButton;
        [SerializeField] private Image endGameDeactivateImage;
        
        [SerializeField] private SceneToLoad sceneToLoad;
        /// <summary>
        /// Used by EndGame to start the transition to the next scene.
        /// </summary>
        public NextSceneStatus nextSceneStatus;

        private Missions busMiniGameMissions;
        private const string MissionPath = "Mission/MissionItems";

        #region Mission Names

        [Space(16)]
        [SerializeField] private Missions.MissionName gameName;
        [SerializeField] private Missions.MissionName samePic;
        [SerializeField] private Missions.MissionName runner;
        [SerializeField] private Missions.MissionName plumper;

        #endregion

        #region Audio Datas

        [SerializeField] private AudioData confirmButtonAudioData;
        [SerializeField] private AudioData startGameAudioData;

        #endregion

        #region Animations

        [SerializeField] private Animator buttonAnimator;
        /// <summary>
        /// Trigger names are hashed once and shared by all instances.
        /// </summary>
        private static readonly int ShowButton = Animator.StringToHash("ShowButton");
        private static readonly int ButtonOnTop = Animator.StringToHash("ButtonOnTop");

        #endregion

        /// <summary>
        /// Number of the four missions that are assigned, from 0 to 4.
        /// </summary>
        private int gamesDone;
        private bool endGameSelected;

        private void Awake()
        {
            loadGameNamButton.onClick.AddListener(LoadGameName);
            loadSamePicButton.onClick.AddListener(LoadSamePic);
            loadRunnerButton.onClick.AddListener(LoadObnezo2Runner);
            loadPlumperButton.onClick.AddListener(LoadObnezo2Plumper);
            endGamesButton.onClick.AddListener(EndGames);
        }

        private void Start()
        {
            sceneToLoad.SetNextSceneInformation(sceneToLoad.nextScene, sceneToLoad.comicName,
                sceneToLoad.sceneToLoadAfterComic,
                sceneToLoad.posToLoad);

            GameStatusData.Instance.responseGameStatus(sceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;

            busMiniGameMissions = Resources.Load<Missions>(MissionPath);

            // Each enum value is cast to an index into the mission array, so it must lie within
            // that array.
            if (busMiniGameMissions.mission[(int)gameName].infoForMission.missionAssigned)
                ++gamesDone;
            if (busMiniGameMissions.mission[(int)samePic].infoForMission.missionAssigned)
                ++gamesDone;
            if (busMiniGameMissions.mission[(int)runner].infoForMission.missionAssigned)
                ++gamesDone;
            if (busMiniGameMissions.mission[(int)plumper].infoForMission.missionAssigned)
                ++gamesDone;

            // For example, with two missions assigned the end button is switched on and its cover
            // image hidden. With one or none, both keep their scene settings.
            if (gamesDone > 1)
            {
                endGamesButton.enabled = true;
                endGameDeactivateImage.enabled = false;
            }

            ShowButtons();
        }

        /// <summary>
        /// Each loader requests the scene and then clears the enter-from-menu flag. Code that reads
        /// GetEnterFromMiniGameMenu then takes its non-menu path.
        /// </summary>
        private static void LoadGameName()
        {
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.GameName);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
        }

        private static void LoadSamePic()
        {
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.SamePic);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
        }

        private static void LoadObnezo2Runner()
        {
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.Obnezo2Runner);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
        }

        private static void LoadObnezo2Plumper()
        {
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.Obnezo2Plumper);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
        }

        private void EndGames()
        {
            // Ignores repeated presses so only one EndGame coroutine runs.
            if (endGameSelected)
                return;

            endGameSelected = true;

            StartCoroutine(EndGame());
        }

        private IEnumerator EndGame()
        {
            SoundManagerData.Instance.PlayFx(confirmButtonAudioData);

            // Waits the length the sound manager reports for the confirm effect before changing
            // scene.
            yield return Yielding.Get(SoundManagerData.Instance.GetFxTime());

            nextSceneStatus.GoNextScene(sceneToLoad.nextScene, sceneToLoad.posToLoad,
                sceneToLoad.comicName,
                sceneToLoad.sceneToLoadAfterComic);
            // Runs right after GoNextScene in the same step, so the missions are marked done
            // before any later frame.
            CheckPointStatus.Instance.SetMissionDone();
            DoneBusMiniGames();
        }

        private void DoneBusMiniGames()
        {
            // Sets all four missions done in the loaded asset, whether or not each was assigned.
            // The PlayerPrefs calls below record the same status persistently.
            busMiniGameMissions.mission[(int)gameName].infoForMission.missionIsDone = true;
            busMiniGameMissions.mission[(int)samePic].infoForMission.missionIsDone = true;
            busMiniGameMissions.mission[(int)runner].infoForMission.missionIsDone = true;
            busMiniGameMissions.mission[(int)plumper].infoForMission.missionIsDone = true;
            
            PlayerPrefsManager.SetMiniGameStatus(gameName, true);
            PlayerPrefsManager.SetMiniGameStatus(samePic, true);
            PlayerPrefsManager.SetMiniGameStatus(runner, true);
            PlayerPrefsManager.SetMiniGameStatus(plumper, true);
        }

        private void ShowButtons()
        {
            // The first-visit flag is set right after the intro starts, so every later visit takes
            // the ButtonOnTop path.
            if (PlayerPrefsManager.GetFirstBusInsideStatus() == false)
            {
                //Plays start audio clip
                SoundManagerData.Instance.PlayFx(startGameAudioData, 1f);
                StartCoroutine(ButtonsCome());
                PlayerPrefsManager.SetFirstBusInsideStatus(true);
            }
            else
            {
                buttonAnimator.SetTrigger(ButtonOnTop);
            }
        }

        private IEnumerator ButtonsCome()
        {
            // Holds the buttons back until the start clip's reported length has passed.
            yield return Yielding.Get(SoundManagerData.Instance.GetFxTime());
            buttonAnimator.SetTrigger(ShowButton);
        }
    }
}
