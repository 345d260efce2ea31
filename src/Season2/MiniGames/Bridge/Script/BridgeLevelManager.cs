/*
 * Runs the bridge mini-game. Bridge pieces register through AddItems and report placement through
 * RemoveItems. Once none remain, Refresh plays the end animation, the color change and a sound,
 * and starts a staggered particle sweep over the placed pieces in Update; after 1.5 seconds it
 * starts the car. The car's CarReachedEnd leads to LevelChangeStatus, which either advances to the
 * next level object or raises the win popup. SelectItem chooses the current piece type and
 * highlights its button.
 */
using System.Collections;
using System.Collections.Generic;
using ZalvaFen;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Season2.MiniGames.Bridge.Script
{
    public class BridgeLevelManager : MonoBehaviour
    {
        public static BridgeLevelManager instance;

        /// <summary>
        /// _bridgeItems holds the pieces still to place; _setUpBridgeItems keeps the placed pieces
        /// in placement order for the particle sweep.
        /// </summary>
        private readonly List<BridgeItem> _bridgeItems = new List<BridgeItem>();
        private readonly List<BridgeItem> _setUpBridgeItems = new List<BridgeItem>();

        public BridgeItemType typeOfBridgeItem;

        private readonly int _levelComplete = Animator.StringToHash("LevelComplete");

        public static ContactPoint clickedPoint;

        [SerializeField] private CarMoving carMoving;

        private float times;

        public bool TutorialDone { get; private set; }

        private void Awake()
        {
            instance = this;
            currentLevel = 0;

            // Loaded in Awake, so changeSceneData is set before Start calls SetSceneToChange.
            changeSceneData = Resources.Load<Season2ChangeSceneData>(SceneDataPath);
        }

        private void Start()
        {
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.Start,((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0.0f);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;
            GameStatusData.Instance.responseToSeason(storySceneToLoad.season);
            
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, 
                storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic,
                storySceneToLoad.posToLoad);
            SetSceneToChange();
            GameManager.Instance.goNextScene += GoNextScene;
        }

        private void Update()
        {
            if (!endGame) return;

            timer += Time.deltaTime;
            // Every 0.1 seconds one more placed piece plays its particle, in placement order. With
            // 10 pieces the sweep lasts about one second, and it stops once counter reaches the
            // list size.
            if (!(timer >= delayTime) || counter >= _setUpBridgeItems.Count) return;

            timer = 0;
            _setUpBridgeItems[counter++].PlayParticle();
        }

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
            // Entering from the mini-game menu uses the menu's next scene; otherwise the story's
            // next scene is used.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu()) changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
            else changeSceneData.sceneToChange((int) miniGameSceneToLoad.nextScene);
        }

        public void AddItems(BridgeItem bridgeItem)
        {
            _bridgeItems.Add(bridgeItem);
        }

        public void RemoveItems(BridgeItem bridgeItem)
        {
            // Remove returns false for a piece that is not in the list, but the piece is still
            // appended to _setUpBridgeItems and Refresh still runs.
            _bridgeItems.Remove(bridgeItem);
            _setUpBridgeItems.Add(bridgeItem);

            Refresh();
        }

        private void Refresh()
        {
            // Completion waits until every registered piece has been removed; with none
            // registered, the first RemoveItems call completes the level.
            if (_bridgeItems.Count > 0) return;
            
            endAnimator.Play(_levelComplete);
            changeColor.ChangeItemColor();
            // Plays audioClip[4], so the array needs at least five entries.
            PlaySfxSound(4);
            
            endGame = true;

            StartCoroutine(CarMoving());
        }

        private IEnumerator CarMoving()
        {
            yield return Yielding.Get(1.5f);
            carMoving.PlayCarAnimation();
        }

        public void SelectItem(int typeIndex)
        {
            // Before CheckTutorialDone runs, only Screw can be chosen; other picks still play the
            // click and move the highlight but keep the previous type.
            if (TutorialDone || typeIndex == (int) BridgeItemType.Screw)
                typeOfBridgeItem = (BridgeItemType) typeIndex;

            sfxSource.clip = audioClip[0];
            PlaySfxSound(0);

            foreach (var itemButton in buttons)
            {
                itemButton.transform.parent.localScale = Vector3.one;
            }

            // Buttons start at type value 1, so typeIndex 1 highlights buttons[0]; a typeIndex of
            // 0 would index -1 and throw.
            buttons[typeIndex - 1].transform.parent.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public ChangeColor changeColor;
        public GameObject[] levels;

        public int currentLevel;
        private bool levelIsChanged;

        [Header("MiniGame In Story")] [SerializeField]
        private Season2SceneToLoad storySceneToLoad;

        [Header("MiniGame In Menu")] [SerializeField]
        private Season2SceneToLoad miniGameSceneToLoad;

        private Season2ChangeSceneData changeSceneData;

        private const string SceneDataPath = "Scene/S2ChangeSceneData";

        [SerializeField] private NameItem[] itemToTake;
        
        public void LevelChangeStatus()
        {
            // On the story route the game is won after the first completed level. On the menu
            // route, levels advance until the last one.
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                if (currentLevel < levels.Length - 1)
                {
                    StartCoroutine(GoNextLevel());
                }
                else
                {
                    GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 1.5f);
                    changeSceneData.SetWinStatus(false, miniGameSceneToLoad.s2MissionHasDone, new NameItem[0]);
                    GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End,((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
                }
            }
            else
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 1.5f);
                changeSceneData.SetWinStatus(false, storySceneToLoad.s2MissionHasDone, new NameItem[0]);
                GameManager.Instance.missionInformationOnTablet.checkSelectedMission((int) storySceneToLoad.s2MissionHasDone);
                GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End,((ScenesList) PlayerPrefsManager.GetNextScene()).ToString(),Time.time);
            }
        }

        /// <summary>
        /// Hides the current level first. After half a second it clears endGame so Update stops the
        /// sweep, then shows the next level. currentLevel must be below levels.Length - 1 when this
        /// starts, which LevelChangeStatus checks.
        /// </summary>
        private IEnumerator GoNextLevel()
        {
            levels[currentLevel].SetActive(false);
            yield return Yielding.Get(0.5f);
            
            endGame = false;
            currentLevel++;
            levels[currentLevel].SetActive(true);
        }

        [SerializeField] private Button[] buttons;

        [SerializeField] private Animator endAnimator;

        private bool endGame;

        private const float LoadLevelDelay = 1;
        private const float ChangedLevelDelay = 0.3f;
        private float timer;
        private const float delayTime = 0.1f;
        private int counter;

        [SerializeField] private AudioSource sfxSource;
        [SerializeField] private AudioClip[] audioClip;

        public void PlaySfxSound(BridgeItemType _type)
        {
            // Uses the enum's numeric value as the clip index, so the clip order in audioClip must
            // line up with the BridgeItemType values.
            sfxSource.PlayOneShot(audioClip[(int) _type]);
        }

        public void PlaySfxSound(int _index)
        {
            sfxSource.PlayOneShot(audioClip[_index]);
        }

        public void CheckTutorialDone()
        {
            TutorialDone = true;
        }
    }
}
