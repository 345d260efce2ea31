/*
 * Reports the mini-game status on enable and registers itself as the static instance on start.
 * GoNextScene stores the configured next-scene details and asks the scene controller to load that
 * scene after the configured delay. EscapeMoveCharacter calls it once the character reaches its
 * goal.
 */
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace Season1.MiniGames.Escape.Script
{
    public class EscapeLevelManager : MonoBehaviour
    {
        public static EscapeLevelManager instance;
        [SerializeField] private SceneToLoad sceneToLoad;
        private void OnEnable()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(sceneToLoad.gameStatus, 0);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
        }
        private void Start()
        {
            instance = this;
        }
        public void GoNextScene()
        {
            sceneToLoad.SetNextSceneInformation(sceneToLoad.nextScene, sceneToLoad.comicName, sceneToLoad.sceneToLoadAfterComic, sceneToLoad.posToLoad);
            GameManager.Instance.sceneController.LoadNextScene((int)sceneToLoad.nextScene, sceneToLoad.delayTime);

        }
    }
}
