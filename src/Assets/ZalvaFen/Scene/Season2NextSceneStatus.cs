/*
 * Prepares and starts a move to another scene. GoNextScene saves the entry position, clears the
 * mini-game-menu flag and sets the camera for the next scene. When a comic comes first, it also
 * stores the comic and the scene that follows it. It then changes scene at once, or at a bus
 * station waits until the bus arrives. BusStation is the separate call that summons the bus.
 */
using System.Collections;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace Assets.ZalvaFen.Scene
{
    public class Season2NextSceneStatus : MonoBehaviour
    {
        [SerializeField]
        private CameraStatus cameraStatus;

        public void GoNextScene(ScenesList nextScene, ScenePos nextScenePos,bool nextSceneIsComic,
            ComicList nextComic, ScenesList nextSceneAfterComic, bool isBusStation, MiniBus miniBus,
            bool nextZoneHasBusStation)
        {
            PlayerPrefsManager.SetCharacterPos((int)nextScenePos);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
            cameraStatus.SetStatusForNextScene();
            
            if (nextSceneIsComic)
            {
                PlayerPrefsManager.SetNextComic((int)nextComic);
                PlayerPrefsManager.SetNextScene((int)nextSceneAfterComic);
            }
            
            if (isBusStation)
            {
                StartCoroutine(WaitForBusCame(nextScene,miniBus));
                return;
            }
            
            Season2LevelController.instance.GoNextScene((int)nextScene);
        }

        private static IEnumerator WaitForBusCame(ScenesList nextScene, MiniBus miniBus)
        {
            // WaitUntil checks BusIsComing once per frame. The coroutine belongs to this
            // component, so disabling or destroying it ends the wait without a scene change.
            yield return new WaitUntil(() =>
            {
                return miniBus.BusIsComing;
            });
            Season2LevelController.instance.GoNextScene((int)nextScene);
        }

        /// <summary>
        /// Switching to InCutScene makes Season2Targeting pin its target, so the character stays
        /// put while the bus is called.
        /// </summary>
        public static void BusStation(MiniBus miniBus, bool nextZoneHasBusStation)
        {
            miniBus.CallMiniBus = true;
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InCutScene);
            PlayerPrefsManager.SetBusStatus(nextZoneHasBusStation);
        }
    }
}
