/*
 * Runs the bag-packing mini-game's flow. On start it registers the story status and the next scene
 * with the shared status and scene-change assets, then it checks the bag every frame. On the first
 * frame that CheckItemsInBag returns true, it requests the win popup and records the win status.
 */
using UnityEngine;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Missions;
using ZalvaFen.Scene;

namespace Season1.MiniGames.OrganizeBag.Script
{
    public class OrganizeBagLevelManager : MonoBehaviour
    {
        private static OrganizeBagLevelManager instance;
        
        [Header("MiniGame In Story")] 
        [SerializeField] private SceneToLoad storySceneToLoad;
        
        private bool loadScene;
        private ChangeSceneData changeSceneData;

        private const string SceneDataPath = "Scene/ChangeSceneData";
        
        public OrganizeBag organizeBag;
        private void Start()
        {
            instance = this;
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic,storySceneToLoad.posToLoad);
            SetSceneToChange();
        }
        
        private void SetSceneToChange()
        {
            changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
        }

        void Update()
        {
            bool itemsInBag = organizeBag.CheckItemsInBag();
            // loadScene latches after the first success. That way the popup request and
            // SetWinStatus run once, even though CheckItemsInBag keeps returning true on every
            // later frame.
            if (itemsInBag && !loadScene)
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 0.5f);
                changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone);
                loadScene = true;
            }
        }
        
    }
}
