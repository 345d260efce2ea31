/*
 * Runs the dodge run. Start reports the mini-game status, stores the next-scene details, collects
 * the IDodge children and starts them at once if the tutorial is already done. On every second
 * frame, Update either sets the character's speed from its position or, once the character has
 * passed the end zone, loads the next scene. At that point it also marks the run's mission and the
 * end-of-season mission as done, a single time.
 */
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using Season1.MiniGames.Bicycle.Script;
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class DodgeLevelManager : MonoBehaviour
    {
        /// <summary>
        /// Update does its work only on frames whose count is divisible by this.
        /// </summary>
        private int interval = 2;

        [Header("MiniGame In Story")] [SerializeField]
        private SceneToLoad storySceneToLoad;

        [SerializeField] private Missions.MissionName endOfSeasonMission;

        [Space(16)] private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        private Missions missions;
        private const string MissionsPath = "Mission/MissionItems";

        /// <summary>
        /// Every IDodge found under this object; StartGame sets their flag so they begin.
        /// </summary>
        private IDodge[] dodgeHandlers;

        [SerializeField] private TutorialItems.CategoryData nameOfTutorial;
        [SerializeField] private Transform character;
        [SerializeField] private Transform endZone;
        private ISpeed iSpeed;
        /// <summary>
        /// Character position at Start, used in the speed formula.
        /// </summary>
        private Vector3 characterCurrentPosition;

        private TouchManager touchManager;

        public NextSceneStatus nextSceneStatus;

        [SerializeField] private CameraStatus cameraStatus;

        [SerializeField] private MeshRenderer[] mists;
        private float speed;

        private bool isWin;


        private void Start()
        {
            missions = Resources.Load<Missions>(MissionsPath);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);

            touchManager = GetComponent<TouchManager>();
            // The speed setter comes from this same GameObject.
            iSpeed = GetComponent<ISpeed>();

            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            dodgeHandlers = GetComponentsInChildren<IDodge>();
            characterCurrentPosition = character.position;

            for (int i = mists.Length - 1; i >= 0; i--)
            {
                mists[i].sortingOrder = 1;
            }

            // If the tutorial is not done, StartGame has to be called from elsewhere.
            if (PlayerPrefsManager.GetTutorialDone(TutorialItems.Instance.items[nameOfTutorial.index]))
                StartGame();
        }

        private void Update()
        {
            if (Time.frameCount % interval == 0)
            {
                // The character moves toward smaller x, so it is still running while its x is at
                // or above the end zone's.
                if (character.transform.position.x >= endZone.transform.position.x)
                {
                    // Example: start x 0 and end zone x −300 give (0 + 300 − 0) / 65 ≈ 4.6 at the
                    // start. At x −100 it is 400 / 65 ≈ 6.2, clamped to 5, so speed rises as the
                    // character goes.
                    speed = (characterCurrentPosition.x - endZone.transform.position.x -
                             character.transform.position.x) / 65;
                    speed = Mathf.Clamp(speed, 2, 5);
                    iSpeed.ChangeSpeed(speed);
                }
                else if (!isWin)
                {
                    
                    // Passing the end zone is the win; isWin makes this block run once.
                    GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus);
                    nextSceneStatus.GoNextScene(storySceneToLoad.nextScene, storySceneToLoad.posToLoad,
                        storySceneToLoad.comicName, storySceneToLoad.sceneToLoadAfterComic);
                    cameraStatus.SetStatusForNextScene();
                    // Marks both missions done in the loaded Missions asset; only the
                    // end-of-season one is also saved to player prefs here.
                    missions.mission[(int)storySceneToLoad.missionHasDone].infoForMission.missionIsDone = true;
                    missions.mission[(int)endOfSeasonMission].infoForMission.missionIsDone = true;
                    PlayerPrefsManager.SetMiniGameStatus(endOfSeasonMission, true);
                    PlayerPrefsManager.SetEndOfSeasonOneStatus(true);
                    isWin = true;
                }
            }
        }

        /// <summary>
        /// Enables touch input and sets StartGame on every IDodge.
        /// </summary>
        public void StartGame()
        {
            touchManager.enabled = true;
            for (int i = dodgeHandlers.Length - 1; i >= 0; i--)
            {
                dodgeHandlers[i].StartGame = true;
            }
        }
    }
}
