/*
 * Runs the library mini-game's level flow across several BookShelf instances and handles its scene
 * bookkeeping. Start reports the level start to analytics, pushes the season and game status from
 * storySceneToLoad into GameStatusData, loads the shared scene-change asset and registers
 * GoNextScene on GameManager's goNextScene event. Each solved shelf calls GoNextLevel, which
 * either steps the camera animator to the next shelf or, after the last shelf, requests the win
 * popup, records the win and reports the level end. It also plays the take, give and next-level
 * sound effects by name.
 */
using ZalvaFen;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;

namespace Season2.MiniGames.BookShelf.Script
{
    public class LibraryLevelManager : MonoBehaviour
    {
        public static LibraryLevelManager Instance;
    
        [SerializeField] private BookShelf[] bookShelves;
    
        [SerializeField] private int currentLevel;

        [SerializeField] private Season2SceneToLoad storySceneToLoad;

        private Season2ChangeSceneData changeSceneData;
    
        private const string SceneDataPath = "Scene/S2ChangeSceneData";
        private static readonly int GoNext = Animator.StringToHash("GoNext");

        public bool TutorialDone { get; private set; }

        public Animator cameraAnimator;

        [SerializeField] private NameItem[] itemToTake;

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.Start,((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
            GameStatusData.Instance.responseToSeason(storySceneToLoad.season);
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;

            // changeSceneData must be loaded before SetSceneToChange, here, and GoNextLevel use
            // it.
            changeSceneData = Resources.Load<Season2ChangeSceneData>(SceneDataPath);
            
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, 
                storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic,
                storySceneToLoad.posToLoad);
            
            SetSceneToChange();
            
            GameManager.Instance.goNextScene += GoNextScene;
        }

        /// <summary>
        /// With items configured, SetMissionStatus is called once per item with true; with an empty
        /// list, it is called once with false and item 0.
        /// </summary>
        private void GoNextScene()
        {
            if (itemToTake.Length != 0)
            {
                for (var i = 0; i < itemToTake.Length; i++)
                {
                    var itemTaked = itemToTake[i];
                    Season2EventManager.Instance.SetMissionStatus(true, (int) storySceneToLoad.s2MissionHasDone,
                        (int) itemTaked);
                }
            }
            else Season2EventManager.Instance.SetMissionStatus(false, (int) storySceneToLoad.s2MissionHasDone, 0);
        }

        private void SetSceneToChange()
        {
            changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
        }

        public void GoNextLevel()
        {
            // Example: with three shelves and currentLevel at 0, the first two calls set the
            // animator's GoNext parameter to 1 and then 2, and the third call takes the win
            // branch.
            if (currentLevel < bookShelves.Length - 1)
            {
                ++currentLevel;
                cameraAnimator.SetInteger(GoNext, currentLevel);
            }
            else
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 0);
                // The win is recorded with false and an empty item list; itemToTake is reported
                // only through GoNextScene.
                changeSceneData.SetWinStatus(false, storySceneToLoad.s2MissionHasDone, new NameItem[0]);
                GameManager.Instance.missionInformationOnTablet.checkSelectedMission((int) storySceneToLoad.s2MissionHasDone);
                GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
            }
        }
        
        [SerializeField] private AudioSource sfxAudioSource;

        [SerializeField] private AudioClip takeClip;
        [SerializeField] private AudioClip giveClip;
        [SerializeField] private AudioClip nextLevelClip;

        /// <summary>
        /// Names are compared exactly, so any other string plays nothing. Each match replaces
        /// whatever clip the shared source was playing.
        /// </summary>
        public void PlaySfxSound(string _clipName)
        {
            if (_clipName == "Take")
            {
                sfxAudioSource.clip = takeClip;
                sfxAudioSource.Play();
            }

            if (_clipName == "Give")
            {
                sfxAudioSource.clip = giveClip;
                sfxAudioSource.Play();
            }

            if (_clipName == "NextLevel")
            {
                sfxAudioSource.clip = nextLevelClip;
                sfxAudioSource.Play();
            }
        }

        /// <summary>
        /// TutorialDone only ever becomes true and is not read in this class.
        /// </summary>
        public void CheckTutorialDone()
        {
            TutorialDone = true;
        }
    }
}
