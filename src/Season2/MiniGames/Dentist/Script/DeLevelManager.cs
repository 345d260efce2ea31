/*
 * Runs the dentist mini-game. Start reports start analytics, loads the scene-change data, sends
 * the story scene's status and season to GameStatusData, records the next scene and subscribes
 * GoNextScene to GameManager. Update checks each frame whether every DeTooth found in Awake is
 * cleaned. The first time that holds, it stops the effect sound and starts the win coroutine.
 * PlaySound and StopSound share currentClip, so a clip that is already playing is not restarted by
 * repeated trigger hits.
 */
using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeLevelManager : MonoBehaviour
    {
        private bool gameStarted=false;
        /// <summary>
        /// Assigned in Awake so DeTool and DeToolbars can reach it from their Start and trigger
        /// callbacks.
        /// </summary>
        public static DeLevelManager instance;
        
        #region Story
        [Header("MiniGame In Story")]
        [SerializeField] private Season2SceneToLoad storySceneToLoad;
        #endregion
        
        private Season2ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/S2ChangeSceneData";
        
        /// <summary>
        /// Written by DeToolbars.GetToolIndex whenever the player picks a tool.
        /// </summary>
        public ToolsType toolType;
        private DeEyeController eyeController;
        private DeTooth[] teeth;
        
        [SerializeField] private NameItem[] itemToTake;

        [SerializeField] private AudioSource sfxAudioSource;
        
        public enum ToolsType
        {
            None,
            Salt,
            Oil,
            Water,
            ToothBrash
        }

        private bool isGameEnd;
        private AudioClip currentClip;

        private void Awake()
        {
            instance = this;
            // The teeth list is captured once here; teeth created later are not counted by
            // GameIsDone.
            eyeController = Object.FindObjectOfType<DeEyeController>();
            teeth = Object.FindObjectsOfType<DeTooth>();
        }

        private void Start()
        {
            GameAnalyticsController.SetPlayTimeStatus
                (GameAnalyticsController.LevelStatus.Start, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(),
                    Time.time
                );
            // Must load before SetSceneToChange below, which invokes an event on this object.
            changeSceneData = Resources.Load<Season2ChangeSceneData>(SceneDataPath);

            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.responseToSeason.Invoke(storySceneToLoad.season);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            SetSceneToChange();
            GameManager.Instance.goNextScene += GoNextScene;
        }

        private void GoNextScene()
        {
            // With items, the mission is reported done once per item; with none, a single call
            // passes false and item 0.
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
            changeSceneData.sceneToChange.Invoke((int)storySceneToLoad.nextScene);
            PlayerPrefsManager.SetMiniGameStatus(storySceneToLoad.s2MissionHasDone, true);
        }

        private void Update()
        {
            // isGameEnd makes sure the win sequence starts only once, even though GameIsDone keeps
            // returning true every frame.
            if(GameIsDone()&&!isGameEnd)
            {
                isGameEnd = true;
                StopSound();
                StartCoroutine(Win());
            }
        }
        static IEnumerator Win()
        {
            // Waits one second before showing the win popup and sending end analytics.
            yield return Yielding.Get(1f);
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0);
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
        }

        /// <summary>
        /// Returns true on the first frame where no tooth reports toothIsCleaned false, which
        /// includes the case of an empty teeth array.
        /// </summary>
        bool GameIsDone()
        {
            for (int i = 0; i < teeth.Length; i++)
            {
                if (!teeth[i].toothIsCleaned)
                {
                    return false;
                }
            }
            return true;
        }

        public void PlaySound(AudioClip _clip)
        {
            // Replaying the same clip is skipped, so a tool staying in contact does not restart
            // its sound.
            if (currentClip != _clip)
            {
                currentClip = _clip;
                sfxAudioSource.clip = _clip;
                sfxAudioSource.Play();
            }
        }
        public void StopSound()
        {
            sfxAudioSource.Stop();
            // Clearing currentClip lets the next PlaySound call start the same clip again.
            currentClip = null;
        }
    }
}
