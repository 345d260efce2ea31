/*
 * Runs the season-two hidden-object game (ForgingDepot). Start reports the season and status,
 * stores next-scene information and subscribes to the scene-change event. Win, once, points the
 * scene change at the story's next scene (and unlocks the game in the mini-game menu) or, when
 * entered from that menu, at the menu's; records the items to take and shows the win popup.
 */
using ZalvaFen;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace Assets.Season2.MiniGames.ForgingDepot.Script
{
    public class S2HiddenObjectLevelManager : MonoBehaviourSingleton<S2HiddenObjectLevelManager>
    {
        [Header("MiniGame In Story")] [SerializeField]
        private Season2SceneToLoad storySceneToLoad;

        [SerializeField] private CameraStatus cameraStatus;

        [Header("MiniGame In Menu")] [SerializeField]
        private Season2SceneToLoad miniGameSceneToLoad;

        [SerializeField] private string sceneDataPath = "Scene/S2ChangeSceneData";
        private Season2ChangeSceneData changeSceneData;

        [SerializeField] private Season2Missions.NameItem[] itemToTake;

        private bool winTheGame;

        public override void Awake()
        {
            base.Awake();
            changeSceneData = Resources.Load<Season2ChangeSceneData>(sceneDataPath);
        }

        private void Start()
        {
            GameStatusData.Instance.responseToSeason.Invoke(storySceneToLoad.season);
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            GameManager.Instance.goNextScene += SetCameraForNextScene;
        }

        private void SetSceneToChange()
        {
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
                PlayerPrefsManager.SetMiniGameStatus(storySceneToLoad.s2MissionHasDone, true);
            }
            else
            {
                changeSceneData.sceneToChange((int) miniGameSceneToLoad.nextScene);
            }
        }

        public void Win()
        {
            if (winTheGame)
                return;
            winTheGame = true;
            SetSceneToChange();
            changeSceneData.SetWinStatus(itemToTake.Length > 0, storySceneToLoad.s2MissionHasDone, itemToTake);
            GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 1.5f);
        }

        private void SetCameraForNextScene()
        {
            cameraStatus.SetStatusForNextScene();
        }
    }
}
