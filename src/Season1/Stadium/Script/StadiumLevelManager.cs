/*
 * Drives the stadium cut-scene. Start reports the scene's game status, marks play as in-game,
 * stores where to go next and starts a timed music change. Update waits for the camera to reach
 * its target and then, once only, sends the game on to the next scene and prepares the camera
 * state for it. Sound effects stop when the object is disabled.
 */
using System.Collections;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace Season1.Stadium.Script
{
    public class StadiumLevelManager : MonoBehaviour
    {
        [SerializeField] private SceneToLoad sceneToLoad;

        [SerializeField] private CameraStatus cameraStatus;
        [SerializeField] private CameraController cameraController;

        private bool isSceneChanged;
        public NextSceneStatus nextSceneStatus;

        [SerializeField] private AudioData thunderMusic;

        private void Start()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(sceneToLoad.gameStatus, 0f);

            GameStatusData.Instance.CurrentGameStatus = GameStatus.InGame;

            sceneToLoad.SetNextSceneInformation(sceneToLoad.nextScene, sceneToLoad.comicName,
                sceneToLoad.sceneToLoadAfterComic, sceneToLoad.posToLoad);

            StartCoroutine(ChangeMusic());
        }

        private IEnumerator ChangeMusic()
        {
            // The music stops 12.5 seconds in, and the thunder effect follows 6 seconds after
            // that, at 18.5 seconds.
            yield return Yielding.Get(12.5f);

            SoundManagerData.Instance.StopMusic();

            yield return Yielding.Get(6f);

            SoundManagerData.Instance.PlayFx(thunderMusic);
        }

        private void Update()
        {
            if (!cameraController.ReachToTarget) return;

            // Without this flag, GoNextScene would be called every frame while the camera stays at
            // its target.
            if (isSceneChanged) return;

            GameStatusData.Instance.responseGameStatus.Invoke(sceneToLoad.gameStatus, 0f);

            nextSceneStatus.GoNextScene(sceneToLoad.nextScene, sceneToLoad.posToLoad, sceneToLoad.comicName,
                sceneToLoad.sceneToLoadAfterComic);
            PlayerPrefsManager.SetCameraPosStatus(false);
            cameraStatus.SetStatusForNextScene();
            isSceneChanged = true;
        }

        private void OnDisable()
        {
            SoundManagerData.Instance.StopFx();
        }
    }
}
