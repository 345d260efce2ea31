/*
 * Loads the LoadingPanelData asset in Start and subscribes to its setLoadingPage callback. When
 * that callback fires, it shows or hides the loading canvas. It also shows one of two animation
 * objects, chosen by whether the scene index appears in scenesList.
 */
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class Loading : MonoBehaviour
    {
        public GameObject canvas;
        private LoadingPanelData loadingPanelData;
        private const string Path = "HUD/LoadingPanelData";

        public ScenesList[] scenesList;
        public GameObject bikeUiAnimation;
        public GameObject obnezoUiAnimation;

        private void Start()
        {
            loadingPanelData = Resources.Load<LoadingPanelData>(Path);

            loadingPanelData.setLoadingPage += SetActivate;
           
        }

        private void OnDestroy()
        {
            // The check covers the case where the component is destroyed before Start ran, or
            // where the load found no asset.
            if (loadingPanelData) loadingPanelData.setLoadingPage -= SetActivate;
        }

        private void SetActivate(bool status,int index)
        {
            if(canvas == null)
            { 
                return;
            }
            canvas.SetActive(status);
            // The animation objects are reset on every call, whether the canvas is being shown or
            // hidden, and obnezo is the default.
            bikeUiAnimation.SetActive(false);
            obnezoUiAnimation.SetActive(true);
            for (int i = scenesList.Length - 1; i >= 0; i--)
            {

                // Example: if scenesList contains a scene whose int value equals index, the bike
                // animation ends on and obnezo off. With no match, obnezo stays on.
                if (index == (int)scenesList[i])
                {
                    bikeUiAnimation.SetActive(true);
                    obnezoUiAnimation.SetActive(false);
                }
            }
        }

    }

}
