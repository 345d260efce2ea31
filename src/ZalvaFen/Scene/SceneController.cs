/*
 * Loads a scene by build index behind a fade and a loading panel. LoadNextScene stores the index
 * and starts LoadAsync. LoadAsync waits the requested delay and fades in, waits
 * DelayTimeToEnableLoadingPanel, then shows the panel. It waits 1.75 seconds more, waits on
 * AssetLoader.LoadScene, and finally hides the panel.
 */
using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Scene
{
    public class SceneController : MonoBehaviour
    {
        private const float DelayTimeToEnableLoadingPanel = 0.3f;
        public LoadingPanelData loadingPanelData;
        private AssetLoader assetLoader;
        private AsyncOperation operation;
        /// <summary>
        /// Holds the last requested scene so GetMiniGameInfo can name it.
        /// </summary>
        private int index;
        private void Awake()
        {
            assetLoader = GetComponent<AssetLoader>();
        }
        
        public void LoadNextScene(int sceneIndex, float delayTimeToAction = 0f)
        {
            index = sceneIndex;
            StartCoroutine(LoadAsync(sceneIndex,delayTimeToAction));
        }
        private IEnumerator LoadAsync(int sceneIndex, float delayTimeToAction)
        {
            yield return Yielding.Get(delayTimeToAction);
            GameManager.Instance.gameHud.fadeScreen.FadeIn();
            yield return Yielding.Get(DelayTimeToEnableLoadingPanel);
            loadingPanelData.setLoadingPage.Invoke(true, sceneIndex);
            yield return Yielding.Get(1.75F);
            // The panel stays up until what LoadScene returns has finished.
            yield return assetLoader.LoadScene(sceneIndex);
            loadingPanelData.setLoadingPage.Invoke(false, sceneIndex);
        }
        
        private string GetMiniGameInfo()
        {
            if (GameStatusData.Instance.CurrentGameStatus == GameStatus.MiniGame ||GameStatusData.Instance.CurrentGameStatus == GameStatus.NestedMiniGame)
            {
                // The index is cast to ScenesList, so enum values must match build indices.
                // Outside MiniGame and NestedMiniGame the method returns null.
                string miniGameName = ((ScenesList)index).ToString();
                string playedCount = PlayerPrefsManager.GetScenePlayedCount((ScenesList)index).ToString();
                return "Mini Game Played : " + miniGameName + " : " + playedCount;
            }
            return null;
        }
    }
}
