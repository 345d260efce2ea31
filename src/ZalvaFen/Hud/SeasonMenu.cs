/*
 * Drives the season selection screen: it unlocks boards from the saved season, loads a season's
 * asset bundles, switches to its checkpoint board and starts new games. Selecting an index goes
 * through the IDots component's IndexAction, which LoadGameData handles by asking AssetLoader for
 * data. The coroutines then poll until the loaded scene and clip bundle names equal the expected
 * ones before going on. onSeasonMode records whether the list or a checkpoint board is showing, so
 * BackButton either returns to the list or leaves for the main menu. The first-load methods reset
 * mission assets and player prefs before changing scene.
 */
using System;
using System.Collections;
using ZalvaFen.Hud.Interfaces;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ZalvaFen.Hud
{
    public class SeasonMenu : MonoBehaviour
    {
        [SerializeField] private Transform content;
        [SerializeField] private Season[] seasonList;
        [SerializeField] private Button[] seasonButton;
        /// <summary>
        /// While true, LateUpdate slides content toward targetX and rescales the season entries; it
        /// is cleared once content arrives.
        /// </summary>
        bool move;
        
        private Vector2 targetX;

        [SerializeField] private float increasedSize = 1f;
        [SerializeField] private Button backButton;
        [SerializeField] private Button homeButton;
        [SerializeField] private float speed = 5f;
        [SerializeField] private GameObject[] lockIcon;
        [SerializeField] private AudioData buttonFx;
        
        /// <summary>
        /// Starts at 10, so the first LoadGameData call with any other index counts as a change.
        /// </summary>
        private int lastIndex = 10;
        private Season season;
        private const string MissionPath = "Mission/MissionItems";
        private Missions missionsSource;
        
        private const string s2MissionPath = "Mission/S2MissionItems";
        private Season2Missions s2MissionsSource;
        
        Vector2 newIncreasedSize;
        IDots iDots;

        [SerializeField] private Animator seasonAnimator;
        
        private static readonly int GoOut = Animator.StringToHash("GoOut");
        private static readonly int GoIn = Animator.StringToHash("GoIn");
        private bool onSeasonMode = false;
        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";

        public Material[] season1Materials;
        /// <summary>
        /// Expected bundle names that PredicateDataLoad compares with the bundles AssetLoader
        /// holds.
        /// </summary>
        private string sceneAsset;
        private string clipAsset;
        
        private void Awake()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            s2MissionsSource = Resources.Load<Season2Missions>(s2MissionPath);
            
            // The IDots component must sit on the same GameObject, because the next line
            // subscribes to it directly.
            iDots = GetComponent<IDots>();
            iDots.IndexAction += LoadGameData;
        }

        private void Start()
        {
            onSeasonMode = true;
            EnableBoards();
            SetButtonsListener();
        }

        private void LoadGameData(int index)
        {
            // Skips a repeat request for the index already handled and any locked season; the data
            // request itself passes iDots.IndexNow.
            if (lastIndex != index && !seasonList[index].isLocked)
            {
                AssetLoader.Instance.SetData(iDots.IndexNow);
                lastIndex = index;
            }
        }

        private void LateUpdate()
        {
            if(!move)return;

            // Lerping by speed * deltaTime eases exponentially: at speed 5 and 60 fps each frame
            // covers about 8% of the remaining gap. Being unclamped, a frame longer than 1/speed
            // seconds would overshoot the target.
            content.localPosition = Vector2.LerpUnclamped(content.localPosition, targetX,
                  speed * Time.deltaTime);
            
            // Grows the entry whose index matches the current dot toward increasedSize and eases
            // every other entry back to unit scale.
            for (var i = seasonList.Length - 1; i >= 0; i--)
            {
                if (seasonList[i].index == iDots.IndexNow)
                {
                    newIncreasedSize.x = increasedSize;
                    newIncreasedSize.y = increasedSize;
                    ChangeSeasonSize(i, newIncreasedSize);
                }
                else
                {
                    ChangeSeasonSize(i, Vector2.one);
                }
            }
            
            // Within 0.01 units the position is snapped exactly and movement stops, which ends
            // this per-frame work.
            if (!(Vector2.Distance(content.localPosition, targetX) < 0.01f))return;
            move = false;
            content.localPosition = targetX;
        }

        private void ChangeSeasonSize(int elementIndex, Vector2 targetSize)
        {
            seasonList[elementIndex].transform.localScale = Vector3.LerpUnclamped(seasonList[elementIndex].transform.localScale,
                targetSize,
                speed * Time.deltaTime);
        }
        
        void SetButtonsListener()
        {
            backButton.onClick.AddListener(BackButton);
            homeButton.onClick.AddListener(HomeButton);
        }

        void BackButton()
        {
            // From a checkpoint board, Back plays GoIn to return to the season list. From the
            // list, it fades the screen and asks the button's animation behaviour for the main
            // menu.
            if (!onSeasonMode)
            {
                SoundManagerData.Instance.PlayFx(buttonFx);
                seasonAnimator.SetTrigger(GoIn);
                onSeasonMode = true;
            }
            else
            {
                SoundManagerData.Instance.PlayFx(buttonFx);
                GameManager.Instance.gameHud.fadeScreen.FadeIn();
                backButton.GetComponent<Animator>().GetBehaviour<ButtonAnimationControl>()
                    .GetAnimationStatus(true, GameStatus.MainMenu);
            }
        }

        void HomeButton()
        {
            SoundManagerData.Instance.PlayFx(buttonFx);
            GameManager.Instance.gameHud.fadeScreen.FadeIn();
            homeButton.GetComponent<Animator>().GetBehaviour<ButtonAnimationControl>()
                .GetAnimationStatus(true, GameStatus.MainMenu);
        }

        /// <summary>
        /// Invoking IndexAction runs LoadGameData, which requests the bundles; the coroutine then
        /// waits for both expected names before switching boards. It must be started with
        /// StartCoroutine, since simply calling an iterator method runs none of its body.
        /// </summary>
        public IEnumerator LoadSeasonData(int index,string _sceneAsset,string _clipAsset)
        {
            sceneAsset = _sceneAsset;
            clipAsset = _clipAsset;
            
            iDots.IndexAction?.Invoke(index);
            yield return new WaitUntil(PredicateDataLoad);
            
            SelectSeason(index);
        }

        /// <summary>
        /// WaitUntil polls this every frame; it is true only when both bundles AssetLoader holds
        /// carry the expected names.
        /// </summary>
        private bool PredicateDataLoad()
        {
            if (AssetLoader.Instance.sceneAssetBundle.name == sceneAsset &&
                AssetLoader.Instance.clipAssetBundle.name == clipAsset)
                return true;

            return false;
        }

        private void SelectSeason(int index)
        {
            SoundManagerData.Instance.PlayFx(buttonFx);
            seasonAnimator.SetTrigger(GoOut);

            // Shows the chosen season's checkpoint board and hides all the others.
            for (var i = seasonList.Length-1; i >= 0; i--)
            {
                season = seasonList[i];
                season.checkPointBoard.SetActive(index == season.index);
            }

            // Marks the board view as showing, so the next Back returns to the list.
            onSeasonMode = false;
        }
        
        /// <summary>
        /// Each branch unlocks the seasons up to the saved one: 0 unlocks the first, 1 the first
        /// two and 2 all three. Unlocked entries get their on sprite and the rest their off sprite.
        /// Any other saved value leaves the inspector state as it is. Every branch reads
        /// seasonList[2], so seasonList needs at least three entries.
        /// </summary>
        void EnableBoards()
        {
            if (PlayerPrefsManager.GetSeason() == 0)
            {
                lockIcon[0].SetActive(false);
                seasonButton[0].enabled = true;

                seasonList[0].image.sprite = seasonList[0].onSprite;
                seasonList[1].image.sprite = seasonList[1].offSprite;
                seasonList[2].image.sprite = seasonList[2].offSprite;
            }

            if (PlayerPrefsManager.GetSeason() == 1)
            {
                lockIcon[0].SetActive(false);
                seasonButton[0].enabled = true;
                lockIcon[1].SetActive(false);
                seasonButton[1].enabled = true;

                seasonList[0].image.sprite = seasonList[0].onSprite;
                seasonList[1].image.sprite = seasonList[1].onSprite;
                seasonList[2].image.sprite = seasonList[2].offSprite;
            }

            if (PlayerPrefsManager.GetSeason() == 2)
            {
                lockIcon[0].SetActive(false);
                seasonButton[0].enabled = true;
                lockIcon[1].SetActive(false);
                seasonButton[1].enabled = true;
                lockIcon[2].SetActive(false);
                seasonButton[2].enabled = true;

                seasonList[0].image.sprite = seasonList[0].onSprite;
                seasonList[1].image.sprite = seasonList[1].onSprite;
                seasonList[2].image.sprite = seasonList[2].onSprite;
            }
        }

        public void SeasonFirstLoad()
        {
            // The names can be set after IndexAction fires because they are only read when the
            // coroutine polls.
            iDots.IndexAction?.Invoke(0);
            sceneAsset = "season1_scene_v3";
            clipAsset = "season1_clips_v3";
            
            StartCoroutine(LoadFirstSeasonData());
        }
        
        private IEnumerator LoadFirstSeasonData()
        {
            yield return new WaitUntil(PredicateDataLoad);
            
            SoundManagerData.Instance.PlayFx(buttonFx);

            // Starts the season one comic and stores ObnezoRoom as the scene to follow, with comic
            // 0 and a camera move time of 16.
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.ComicSeason1);
            PlayerPrefsManager.SetNextComic(0);
            PlayerPrefsManager.SetNextScene((int)ScenesList.ObnezoRoom);
            PlayerPrefsManager.SetZoomStatus(false);
            PlayerPrefsManager.SetCameraPosStatus(true);
            PlayerPrefsManager.SetDelayStatusForChangeCameraPos(true);
            PlayerPrefsManager.SetTimeForChangeCameraPos(16f);
            
            // Clears the done and assigned flags on every season one mission, then marks the first
            // mission done.
            for (var i = missionsSource.mission.Length - 1; i >= 0; i--)
            {
                missionsSource.mission[i].infoForMission.missionIsDone = false;
                missionsSource.mission[i].infoForMission.missionAssigned = false;
            }

            PlayerPrefsManager.SetCharacterPos(1);
           
            missionsSource.mission[0].infoForMission.missionIsDone = true;
            PlayerPrefsManager.SetNextSceneDialogStatus(true);

            GameStatusData.Instance.responseGameStatus(GameStatus.InGame, 0f);
        }

        /// <summary>
        /// Unlike season one, this does not wait for asset bundles. It goes straight to the stadium
        /// clinic scene, resets season two missions and the tablet, marks the first mission done
        /// and reports a cutscene status.
        /// </summary>
        public void Season2FirstLoad()
        {
            SoundManagerData.Instance.PlayFx(buttonFx);
            
            PlayerPrefsManager.SetBagActivation(true);
            
            GameManager.Instance.sceneController.LoadNextScene((int)ScenesList.StadiumClinic);
            PlayerPrefsManager.SetNextScene((int)ScenesList.StadiumClinic);
            
            PlayerPrefsManager.SetZoomStatus(false);
            PlayerPrefsManager.SetDelayStatusForCameraZoom(false);
            PlayerPrefsManager.SetCameraPosStatus(false);
            PlayerPrefsManager.SetDelayStatusForChangeCameraPos(false);
            
            for (var i = s2MissionsSource.s2Mission.Length - 1; i >= 0; i--)
            {
                s2MissionsSource.s2Mission[i].infoForMission.missionIsDone = false;
                s2MissionsSource.s2Mission[i].infoForMission.missionAssigned = false;
            }

            GameManager.Instance.missionInformationOnTablet.clearMission();
            PlayerPrefsManager.SetCharacterPos(0);
            
            s2MissionsSource.s2Mission[0].infoForMission.missionIsDone = true;
            PlayerPrefsManager.SetNextSceneDialogStatus(true);
            
            GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0f);
        }

        /// <summary>
        /// Wipes season one progress: camera and bus caches, clothing back to the blue outfit,
        /// tablet missions, inventory, mission flags and each item's taken flag. It then resets the
        /// season one materials' shader and hands off to SeasonFirstLoad.
        /// </summary>
        public void NewGame()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            
            PlayerPrefsManager.SetNextSceneDoorSound(false);
            PlayerPrefsManager.ClearZoomCameraCache();
            PlayerPrefsManager.ClearPositionCameraCache();
            PlayerPrefsManager.ClearBusInsideCache();
            PlayerPrefsManager.SetCloth(CharacterClothes.BlueCloth);
            PlayerPrefsManager.SetClothesMaterial(0);
            
            GameManager.Instance.missionInformationOnTablet.clearMission();
            GameManager.Instance.inventory.ClearItems();

            for (var i = missionsSource.mission.Length - 1; i >= 0; i--)
            {
                missionsSource.mission[i].infoForMission.missionIsDone = false;
                missionsSource.mission[i].infoForMission.missionAssigned = false;
                
                for (var j = missionsSource.mission[i].items.Length - 1; j >= 0; j--)
                {
                    missionsSource.mission[i].items[j].itemIsTaken = false;
                }
            }

            for (int i = 0; i < season1Materials.Length; i++)
            {
                // Shader.Find looks the shader up by name and returns null if that shader is not
                // included in the build.
                season1Materials[i].shader = Shader.Find("Spine/Skeleton");
            }
            
            SeasonFirstLoad();
        }
    }
}
