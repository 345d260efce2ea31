/*
 * Runs a yes/no question popup whose content is read from the shared OptionPopupManager asset.
 * While the game status is OptionPopupMode, Update copies the stored question into the Text.
 * Either button plays that choice's audio, records its next-scene information, marks a mission
 * done, applies its camera status and hooks it to goNextScene, hides the canvas, optionally
 * removes inventory items, and then starts GoNextScene. GoNextScene waits for the character audio
 * time and then asks the scene controller to load the chosen scene.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;

namespace ZalvaFen.Hud
{
    public class OptionMenuPopup : MonoBehaviour
    {
        /// <summary>
        /// Loaded in Awake. The button handlers index its mission array by the choice's
        /// missionHasDone enum value, so that value must be a valid index into the array.
        /// </summary>
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        private int doneMissionIndex;

        [SerializeField] private Text questionText;
        [SerializeField] private Button yesButton;
        [SerializeField] private Button noButton;

        [SerializeField] private GameObject canvas;

        private CameraStatus cameraStatus;

        private void Awake()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
        }

        private void Start()
        {
            yesButton.onClick.AddListener(YesButton);
            noButton.onClick.AddListener(NoButton);
        }

        private void Update()
        {
            // The text is filled only while it is shorter than three characters. This lets an
            // empty or placeholder label be replaced, but a question that is already shown is not
            // rewritten every frame.
            if (GameStatusData.Instance.StatusOfGame == GameStatus.OptionPopupMode &&questionText.text.Length<3)
            {
                questionText.text = OptionPopupManager.Instance.optionPopupData.questionText;
            }
        }
        
        

        private void YesButton()
        {
            SoundManagerData.Instance.PlayCharacterBg(OptionPopupManager.Instance.optionPopupData.yesAudioData, 0f);
            OptionPopupManager.Instance.optionPopupData.yesChoice.SetNextSceneInformation(OptionPopupManager.Instance.optionPopupData.yesChoice.nextScene, OptionPopupManager.Instance.optionPopupData.yesChoice.comicName,OptionPopupManager.Instance.optionPopupData.yesChoice.sceneToLoadAfterComic,OptionPopupManager.Instance.optionPopupData.yesChoice.posToLoad);
            // For example, if missionHasDone casts to 2, then mission[2] is flagged as done.
            missionsSource.mission[(int) OptionPopupManager.Instance.optionPopupData.yesChoice.missionHasDone].infoForMission.missionIsDone = true;
            // The camera status is applied now and also stored, so SetCameraForNextScene can apply
            // it again when GameManager raises goNextScene.
            OptionPopupManager.Instance.optionPopupData.cameraStatusForYesChoice.SetStatusForNextScene();
            cameraStatus = OptionPopupManager.Instance.optionPopupData.cameraStatusForYesChoice;
            GameManager.Instance.goNextScene += SetCameraForNextScene;
            canvas.SetActive(false);
            // Items are removed only when this flag is set. Each name in itemNamesForYes is passed
            // to RemoveItem in turn.
            if (OptionPopupManager.Instance.optionPopupData.removeItemOnClickForYes)
            {
                for (int g = 0; g < OptionPopupManager.Instance.optionPopupData.itemNamesForYes.Length; g++)
                {
                    GameManager.Instance.inventory.RemoveItem(OptionPopupManager.Instance.optionPopupData.itemNamesForYes[g]);
                }
            }
            StartCoroutine(GoNextScene(true));
        }

        private void NoButton()
        {
            SoundManagerData.Instance.PlayCharacterBg(OptionPopupManager.Instance.optionPopupData.noAudioData, 0f);
            OptionPopupManager.Instance.optionPopupData.noChoice.SetNextSceneInformation(OptionPopupManager.Instance.optionPopupData.noChoice.nextScene, OptionPopupManager.Instance.optionPopupData.noChoice.comicName,OptionPopupManager.Instance.optionPopupData.noChoice.sceneToLoadAfterComic,OptionPopupManager.Instance.optionPopupData.noChoice.posToLoad);
            // This mirrors the yes path and uses the no choice's mission enum as the index.
            missionsSource.mission[(int) OptionPopupManager.Instance.optionPopupData.noChoice.missionHasDone].infoForMission.missionIsDone = true;
            OptionPopupManager.Instance.optionPopupData.cameraStatusForNoChoice.SetStatusForNextScene();
            cameraStatus = OptionPopupManager.Instance.optionPopupData.cameraStatusForNoChoice;
            GameManager.Instance.goNextScene += SetCameraForNextScene;
            canvas.SetActive(false);
            if (OptionPopupManager.Instance.optionPopupData.removeItemOnClickForNo)
            {
                for (int g = 0; g < OptionPopupManager.Instance.optionPopupData.itemNamesForNo.Length; g++)
                {
                    GameManager.Instance.inventory.RemoveItem(OptionPopupManager.Instance.optionPopupData.itemNamesForNo[g]);
                }
            }
            StartCoroutine(GoNextScene(false));
        }
        

        private System.Collections.IEnumerator GoNextScene(bool yesChoice)
        {
            // The wait uses the time the sound manager reports for the character audio started by
            // the button. After it, the choice's own delay is passed to LoadNextScene as a further
            // delay.
            yield return Yielding.Get(SoundManagerData.Instance.GetCharacterBgTime());
            if (yesChoice)
            {
                GameManager.Instance.sceneController.LoadNextScene((int) OptionPopupManager.Instance.optionPopupData.yesChoice.nextScene, 
                OptionPopupManager.Instance.optionPopupData.yesChoiceDelayTimeToLoad);
            }
            else
            {
                GameManager.Instance.sceneController.LoadNextScene((int) OptionPopupManager.Instance.optionPopupData.noChoice.nextScene, 
                OptionPopupManager.Instance.optionPopupData.noChoiceDelayTimeToLoad);
            }
        }

        /// <summary>
        /// cameraStatus holds whichever choice was clicked last.
        /// </summary>
        private void SetCameraForNextScene()
        {
            cameraStatus.SetStatusForNextScene();
        }
    }
}
