/*
 * Drives the electrification mini-game's sequence of levels. Start reports analytics, sends season
 * and status to GameStatusData, loads scene-change data and registers the next scene. The
 * registered scene depends on whether the game was entered from the mini-game menu. Start then
 * empties itemToTake, subscribes GoNextScene and shows the tutorial. ElLevelController calls
 * GotoNextLevel when all its lights are on. After 1.5 s the current level object is hidden and the
 * next one is shown. The story path stops at maxStoryLevels and the menu path at levels.Length;
 * each then sends the win popup, win status and end analytics.
 */
using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Season2.MiniGames.Electrification.Script
{
    public class ElLevelManager : MonoBehaviour
    {
        public static ElLevelManager Instance;

        #region Story
        [Header("MiniGame In Story")]
        [SerializeField] private Season2SceneToLoad storySceneToLoad;
        #endregion

        #region MiniGame In Menu
        [Header("MiniGame In Menu")]
        [SerializeField] private Season2SceneToLoad miniGameSceneToLoad;
        #endregion

        private Season2ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/S2ChangeSceneData";

        /// <summary>
        /// Number of levels played in story mode, counted from index 0.
        /// </summary>
        [SerializeField] private int maxStoryLevels;

        [SerializeField] private int currentLevel;
        [SerializeField] private ElLevelController[] levelControllers;
        [SerializeField] private GameObject[] levels;

        [SerializeField] private NameItem[] itemToTake;
        [SerializeField] private GameObject tutorialGameObject;

        [SerializeField] private AudioSource sfxSource;
        [SerializeField] private AudioClip nextLevelSfx;

        private Camera mainCamera;

        private void Awake()
        {
            Instance = this;
            // Always starts at the first level, whatever value was serialized.
            currentLevel = 0;
            mainCamera = Camera.main;
        }

        private void Start()
        {
            GameAnalyticsController.SetPlayTimeStatus
                (GameAnalyticsController.LevelStatus.Start, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(),
                    Time.time
                );
            GameStatusData.Instance.responseToSeason.Invoke(storySceneToLoad.season);
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;

            changeSceneData = Resources.Load<Season2ChangeSceneData>(SceneDataPath);
            SetSceneToChange();

            // Because the array is emptied here, GoNextScene takes its else branch and reports
            // false with item 0.
            itemToTake = new NameItem[] { };
            GameManager.Instance.goNextScene += GoNextScene;
            
            tutorialGameObject.SetActive(true);
        }

        private void GoNextScene()
        {
            if (itemToTake.Length != 0)
            {
                for (int count = 0; count < itemToTake.Length; count++)
                {
                    NameItem item = itemToTake[count];
                    Season2EventManager.Instance.SetMissionStatus
                        (true, (int)storySceneToLoad.s2MissionHasDone, (int)item);
                }
            }
            else
            {
                Season2EventManager.Instance.SetMissionStatus
                    (false, (int)storySceneToLoad.s2MissionHasDone, 0);
            }
        }

        private void SetSceneToChange()
        {
            // The story path also records comic and position data and marks the mini-game as done;
            // the menu path only sets the scene to return to.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                storySceneToLoad.SetNextSceneInformation
                (storySceneToLoad.nextScene, storySceneToLoad.comicName,
                    storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad
                );
                changeSceneData.sceneToChange.Invoke((int)storySceneToLoad.nextScene);
                PlayerPrefsManager.SetMiniGameStatus(storySceneToLoad.s2MissionHasDone, true);
            }
            else
            {
                changeSceneData.sceneToChange.Invoke((int)miniGameSceneToLoad.nextScene);
            }
        }

        public void GotoNextLevel()
        {
            StartCoroutine(NextLevel());
        }
        private IEnumerator NextLevel()
        {
            yield return new WaitForSeconds(1.5f);
            // The finished level is hidden before the index advances.
            levels[currentLevel].SetActive(false);
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                currentLevel++;
                // Example: with maxStoryLevels 3 and five level objects, story mode wins after
                // index 2, while menu mode plays through index 4.
                if (currentLevel < maxStoryLevels)
                {
                    levels[currentLevel].SetActive(true);
                    PlaySoundFx(nextLevelSfx);
                }
                else
                {
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0);
                    changeSceneData.SetWinStatus(false, storySceneToLoad.s2MissionHasDone, new NameItem[] { });
                    GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
                }
            }
            else
            {
                currentLevel++;
                if (currentLevel < levels.Length)
                {
                    levels[currentLevel].SetActive(true);
                    PlaySoundFx(nextLevelSfx);
                }
                else
                {
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0);
                    changeSceneData.SetWinStatus(false, miniGameSceneToLoad.s2MissionHasDone, new NameItem[] { });
                    GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
                }
            }

        }

        public void PlaySoundFx(AudioClip _clip)
        {
            // PlayClipAtPoint spawns a temporary source at the camera's position, so the clip
            // keeps playing even if this object changes.
            AudioSource.PlayClipAtPoint(_clip, mainCamera.transform.position);
        }
    }
}
