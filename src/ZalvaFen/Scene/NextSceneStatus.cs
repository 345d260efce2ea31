/*
 * Records where the player enters the next scene and then loads it, either at once or after a mini
 * bus arrives. Before loading, it saves the entry position, clears the mini-game-menu flag and
 * sets the camera. When the target is the season one comic scene, it also stores which comic to
 * show and which scene comes after it. BusStation summons the bus and switches to a cutscene.
 */
using System.Collections;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Scene
{
    public class NextSceneStatus : MonoBehaviour
    {
        [SerializeField]
        private CameraStatus cameraStatus;

        public void GoNextScene(ScenesList nextScene, ScenePos nextScenePos,
            ComicList nextComic, ScenesList nextSceneAfterComic, bool isBusStation = false, MiniBus miniBus = null,
            bool nextZoneHasBusStation = false)
        {
            PlayerPrefsManager.SetCharacterPos((int) nextScenePos);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(false);
            cameraStatus.SetStatusForNextScene();

            if (nextScene == ScenesList.ComicSeason1)
            {
                PlayerPrefsManager.SetNextComic((int) nextComic);
                PlayerPrefsManager.SetNextScene((int) nextSceneAfterComic);
            }

            // When isBusStation is true, a miniBus must be passed, because the wait reads its
            // BusIsComing on every frame.
            if (isBusStation)
            {
                StartCoroutine(WaitForBusCame(nextScene, miniBus));
                return;
            }

                LevelController.instance.GoNextScene((int) nextScene);
        }

        private static IEnumerator WaitForBusCame(ScenesList nextScene, MiniBus miniBus)
        {
            yield return new WaitUntil(() => { return miniBus.BusIsComing; });
            LevelController.instance.GoNextScene((int) nextScene);
        }

        public static void BusStation(MiniBus miniBus, bool nextZoneHasBusStation)
        {
            miniBus.CallMiniBus = true;
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InCutScene);
            PlayerPrefsManager.SetBusStatus(nextZoneHasBusStation);
        }
    }
}
