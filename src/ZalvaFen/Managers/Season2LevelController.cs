/*
 * Sets up a season 2 level. On enable it broadcasts the level's game status. In Start it publishes
 * itself as instance, logs a play-time start, places the player at the load point chosen by the
 * saved position, optionally saves the checkpoint and may play a door sound. GoNextScene and
 * ChangeStatus let UI events leave the level or change the game status.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZalvaFen.Hud;

namespace ZalvaFen.Managers
{
    public class Season2LevelController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so it is not yet set while other scripts run Awake or OnEnable.
        /// </summary>
        public static Season2LevelController instance;
        /// <summary>
        /// Facing scales for the player; they are multiplied by characterSize when the player is
        /// placed.
        /// </summary>
        private readonly Vector3 lookRight = new Vector3(1f, 1f, 1f);
        private readonly Vector3 lookLeft = new Vector3(-1f, 1f, 1f);
        [Header("Character Controller")] public float sceneLeftSide;
        public float sceneRightSide;
        [SerializeField] private float characterSize;
        [Space] private Season2Player mainCharacter;

        //Events
        [Space]
        [Header("Events")]
        [SerializeField] private Season2ActionManager[] actionZone;
        private int loadIndex;
        [SerializeField] private GameStatus gameStatus;

        [SerializeField] private bool saveThisLevelForCheckpoint;
        // close the door sound.
        [SerializeField] private bool useAudioData;
        [SerializeField] private AudioData closedDoorAudioData;
        private void OnEnable()
        {
            // Broadcasts with no delay before recording CurrentGameStatus, so listeners such as
            // TimeScaleManager react as the level is enabled.
            GameStatusData.Instance.responseGameStatus(gameStatus, 0);
            GameStatusData.Instance.CurrentGameStatus = gameStatus;
        }

        private void Start()
        {
            instance = this;
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.Start, SceneManager.GetActiveScene().name, Time.time);
            mainCharacter = FindObjectOfType<Season2Player>();
            LoadCharacter();
            if(saveThisLevelForCheckpoint)
            {
                // A CheckPointStatus singleton takes precedence; otherwise a CheckPointHandler on
                // this same object is used.
                if(CheckPointStatus.Instance != null )
                {
                    CheckPointStatus.Instance.SetMissionDone();
                }
                else
                {
                    GetComponent<CheckPointHandler>().SetMissionDone();
                }
            }

            // Needs both the saved door-sound flag and useAudioData; the sound starts 0.3 s later.
            if (PlayerPrefsManager.GetNextSceneDoorSound() && useAudioData)
            {
                SoundManagerData.Instance.PlayFx(closedDoorAudioData,0.3f);
            }
        }

        private void LoadCharacter()
        {
            int pos = PlayerPrefsManager.GetCharacterPos();
            for (int i = 0; i < actionZone.Length; i++)
            {
                // The player is placed only if at least one action zone is active, and each active
                // zone repeats the same placement.
                if (actionZone[i].isActiveAndEnabled)
                {
                    Transform mainCharacterPos = mainCharacter.transform;
                    // An out-of-range index falls back to zone 0, so pos 3 with two zones uses
                    // zone 0.
                    if (pos < actionZone.Length)
                    {
                        mainCharacterPos.position = actionZone[pos].loadPoint.position;
                        // A left-direction zone gets the lookRight scale: with characterSize 2
                        // that is (2,2,2), otherwise (-2,2,2).
                        mainCharacterPos.localScale = actionZone[pos].isLeftDirection ? lookRight * characterSize : lookLeft * characterSize;
                        mainCharacter.SetTarget(actionZone[pos].loadPoint);
                    }
                    else
                    {
                        mainCharacterPos.position = actionZone[0].loadPoint.position;
                        mainCharacterPos.localScale = actionZone[0].isLeftDirection ? lookRight * characterSize : lookLeft * characterSize;
                        mainCharacter.SetTarget(actionZone[0].loadPoint);
                    }
                }
            }
        }

        public void GoNextScene(int sceneIndex)
        {
            GameManager.Instance.sceneController.LoadNextScene(sceneIndex, 0);
            // Logged after the load request, using the name of the scene PlayerPrefsManager
            // reports as next.
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
        }

        [ContextMenu("Reset LoadPosition")]
        public void ResetLoadPosition()
        {
            // Editor context-menu action that makes the next load use zone 0.
            PlayerPrefsManager.SetCharacterPos(0);
        }

        public void ChangeStatus(string status)
        {
            // Parsing ignores case, so "pausepopup" yields PausePopup; an unknown name throws
            // ArgumentException.
            GameStatus gameStatus = (GameStatus)System.Enum.Parse(typeof(GameStatus), status, true);
            GameStatusData.Instance.responseGameStatus(gameStatus,0);
        }
    }
}
