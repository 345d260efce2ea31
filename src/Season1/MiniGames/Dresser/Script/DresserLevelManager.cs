/*
 * Runs the dresser scene. On enable it reports the mini-game status and reads the saved material
 * index. On start it registers itself as the static instance, loads the mission and dresser data,
 * shows the saved clothing group and applies the saved skin and material. ConfirmClothes plays a
 * sound and waits for it to finish. It then loads the next scene and marks the configured mission
 * as done.
 */
using System.Collections;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using Spine.Unity;
using UnityEngine;

namespace Season1.MiniGames.Dresser.Script
{
    public class DresserLevelManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so calls from the buttons and shelves that go through it depend on
        /// this Start having run.
        /// </summary>
        public static DresserLevelManager instance;
        [SerializeField] private DresserGroupButton[] groupButton;
        /// <summary>
        /// Paired with groupButton by index, so it needs at least as many entries as groupButton.
        /// </summary>
        [SerializeField] private GameObject[] dresserContents;
        [SerializeField] private SceneToLoad sceneToLoad;
        private Missions missionsResource;
        private const string MissionPath = "Mission/MissionItems";
        /// <summary>
        /// Seeded from player prefs on enable and overwritten by DresserContent on each colour
        /// pick.
        /// </summary>
        public int activeContentIndex;
        public SkeletonAnimation skeletonAnimation;
        private DresserContentData dresserContentData;
        private const string ContentPath = "Dresser/DresserContentData";
        /// <summary>
        /// Makes ConfirmClothes start only one scene change, however many times it is pressed.
        /// </summary>
        private bool clothesChanged;
        [SerializeField] private AudioData confirmButtonAudioData;
        private void OnEnable()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(sceneToLoad.gameStatus, 0);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            activeContentIndex = PlayerPrefsManager.GetClothesMaterial();
        }
        private void Start()
        {
            instance = this;
            missionsResource = Resources.Load<Missions>(MissionPath);
            dresserContentData = Resources.Load<DresserContentData>(ContentPath);
            // The saved clothes enum value is used directly as the group index.
            ButtonSelectGroup((int)PlayerPrefsManager.GetClothes());
            ClothesFirstLoad();
        }
        public void ButtonSelectGroup(int btnIndex)
        {
            for (var i = 0; i < groupButton.Length; i++)
            {
                groupButton[i].lightObject.SetActive(false);
                dresserContents[i].SetActive(false);
            }
                // Every group is hidden first, so only the requested one ends up lit and shown.
                groupButton[btnIndex].lightObject.SetActive(true);
                dresserContents[btnIndex].SetActive(true);
        }
        public void ConfirmClothes()
        {
            if (clothesChanged)
            {
                return;    
            }
            clothesChanged = true;
            StartCoroutine(GoNextScene());
        }
        private IEnumerator GoNextScene()
        {
            SoundManagerData.Instance.PlayFx(confirmButtonAudioData, 0);
            // Waits for the duration the sound manager reports, so the confirm sound is heard
            // before the scene changes.
            yield return Yielding.Get(SoundManagerData.Instance.GetFxTime());
            sceneToLoad.SetNextSceneInformation(sceneToLoad.nextScene, sceneToLoad.comicName, sceneToLoad.sceneToLoadAfterComic, sceneToLoad.posToLoad);
            GameManager.Instance.sceneController.LoadNextScene((int) sceneToLoad.nextScene, 0);  
            // The missionHasDone enum value indexes the mission list.
            missionsResource.mission[(int)sceneToLoad.missionHasDone].infoForMission.missionIsDone = true;
        }
        private void ClothesFirstLoad()
        {
            // Same skin and material steps as DresserGroupButton.SelectItem, but read from player
            // prefs instead of a shelf.
            skeletonAnimation.initialSkinName = PlayerPrefsManager.GetClothes().ToString();
            skeletonAnimation.Skeleton.SetSkin(PlayerPrefsManager.GetClothes().ToString());
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
            skeletonAnimation.CustomMaterialOverride.Clear();
            skeletonAnimation.CustomMaterialOverride.Add(dresserContentData.currentMaterial, dresserContentData.materials[PlayerPrefsManager.GetClothesMaterial()]);
        }
    }
}
