/*
 * Sets up a level when it starts. It announces the level's game status and places the player at
 * the spawn point of the action zone saved in player prefs. It can also mark a checkpoint and play
 * a door sound. OnEnable sends the status before Start runs, and Start registers this object as
 * the static instance. EnvironmentDefinition fills sceneLeftSide and sceneRightSide from a
 * collider during Awake. GoNextScene passes a scene index on to the scene controller.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.Hud;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class LevelController : MonoBehaviour
    {
        /// <summary>
        /// Scale signs for facing: positive x keeps the sprite as drawn, negative x mirrors it;
        /// both are multiplied by characterSize.
        /// </summary>
        private readonly Vector3 lookRight = new Vector3(1, 1, 1);
        private readonly Vector3 lookLeft = new Vector3(-1, 1, 1);

        public static LevelController instance;

        [Header("Character Controller")] public float sceneLeftSide;
        public float sceneRightSide;
        /// <summary>
        /// Uniform scale given to the player on spawn; 0.5 yields a local scale of (0.5, 0.5, 0.5)
        /// or (-0.5, 0.5, 0.5).
        /// </summary>
        [SerializeField] private float characterSize;
        [Space] private Player mainCharacter;

        [Space]
        [Header("Events")]
        [SerializeField]
        private ActionManager[] actionZone;

        private int loadIndex;

        [SerializeField] private GameStatus gameStatus;
        [SerializeField] private bool saveThisLevelForCheckpoint;

        [SerializeField] private bool useAudioData;
        [SerializeField] private AudioData closedDoorAudioData;

        private void OnEnable()
        {
            // Both StatusOfGame and CurrentGameStatus are set, so a pause straight after loading
            // resumes to this level's status.
            GameStatusData.Instance.responseGameStatus(gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = gameStatus;
        }

        private void Start()
        {
            instance = this;
            mainCharacter = FindObjectOfType<Player>();
            LoadCharacter();

            if (saveThisLevelForCheckpoint)
            {
                CheckPointStatus.Instance.SetMissionDone();
            }

            // The sound plays only when the stored flag and this level's useAudioData are both
            // true.
            if (PlayerPrefsManager.GetNextSceneDoorSound() && useAudioData)
            {
                SoundManagerData.Instance.PlayFx(closedDoorAudioData, 0.3f);
            }
        }

        /// <summary>
        /// Uses the saved zone index when it is below the number of zones and zone 0 otherwise, so
        /// with three zones a saved index of 5 spawns at zone 0. Placement happens only if at least
        /// one zone is active and enabled, though the chosen zone itself need not be. An empty
        /// actionZone leaves the player where it was.
        /// </summary>
        private void LoadCharacter()
        {
            var pos = PlayerPrefsManager.GetCharacterPos();
            for (int i = 0; i < actionZone.Length; i++)
            {
                if (actionZone[i].isActiveAndEnabled)
                {
                    var characterTransform = mainCharacter.transform;
                    if (pos < actionZone.Length)
                    {
                        characterTransform.position = actionZone[pos].loadPoint.position;
                        // A zone with isLeftDirection set gets the positive-x scale; any other
                        // zone mirrors the character.
                        characterTransform.localScale = actionZone[pos].isLeftDirection
                            ? lookRight * characterSize
                            : lookLeft * characterSize;

                        mainCharacter.SetTarget(actionZone[pos].loadPoint);
                    }
                    else
                    {
                        characterTransform.position = actionZone[0].loadPoint.position;
                        characterTransform.localScale = actionZone[0].isLeftDirection
                            ? lookRight * characterSize
                            : lookLeft * characterSize;

                        mainCharacter.SetTarget(actionZone[0].loadPoint);
                    }
                }
            }
        }

        public void GoNextScene(int sceneIndex)
        {
            GameManager.Instance.sceneController.LoadNextScene(sceneIndex, 0);
        }
    }
}
