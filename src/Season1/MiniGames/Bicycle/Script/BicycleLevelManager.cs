/*
 * Runs the bicycle race. Awake sets the AI racers' difficulty from the player's age. Start reports
 * the status, stores the next scene and points the scene change at it. The countdown starts at
 * once when the race's tutorial was already seen, otherwise when the tutorial calls
 * CountAfterTutorial: startGame reports false while counting and true at the start. From then on
 * every racer rides each frame and the player's swipes change its lane. The first racer over the
 * end line ends the race: the player's finish wins (win popup, the mission is done on continue and
 * the race is unlocked in the mini-game menu), any other racer's loses (lose popup).
 */
using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Season1.MiniGames.Bicycle.Script
{
    public class BicycleLevelManager : MonoBehaviour
    {
        public static BicycleLevelManager Instance { get; private set; }

        public UnityAction<bool> startGame;
        public Transform[] lines;

        [SerializeField] private Racer[] racers;
        [SerializeField] private int playerIndex;
        [SerializeField] private TouchManager touchManager;
        [SerializeField] private Text countText;
        [SerializeField] private int countFrom = 3;
        [SerializeField] private TutorialItems.CategoryData nameOfTutorial;

        [Header("MiniGame In Story")]
        [SerializeField] private SceneToLoad storySceneToLoad;

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        private bool raceStarted;
        private bool raceEnded;

        private void Awake()
        {
            Instance = this;
            DifficultySetting.SetGameDifficulty();
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }

        private void Start()
        {
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);

            if (PlayerPrefsManager.GetTutorialDone(TutorialItems.Instance.items[nameOfTutorial.index]))
                CountAfterTutorial();
        }

        public void CountAfterTutorial()
        {
            StartCoroutine(CountDown());
        }

        private IEnumerator CountDown()
        {
            //The racers subscribe to startGame in their Start
            yield return null;
            startGame?.Invoke(false);
            for (var i = countFrom; i > 0; i--)
            {
                countText.text = i.ToString();
                yield return Yielding.Get(1f);
            }

            countText.gameObject.SetActive(false);
            raceStarted = true;
            touchManager.enabled = true;
            startGame?.Invoke(true);
        }

        private void Update()
        {
            if (!raceStarted || raceEnded)
                return;
            for (var i = 0; i < racers.Length; i++)
            {
                racers[i].Ride();
            }
        }

        public void EndGameStatus(int racerIndex)
        {
            if (raceEnded)
                return;
            raceEnded = true;
            touchManager.enabled = false;

            if (racerIndex == playerIndex)
            {
                PlayerPrefsManager.SetMiniGameStatus(storySceneToLoad.missionHasDone, true);
                changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone, new Missions.NameItem[0]);
                GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 1f);
            }
            else
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.LoosPopup, 1f);
            }
        }
    }
}
