/*
 * A click action that waits timeToChangeScene seconds and then asks NextSceneStatus to load the
 * set scene, position and comic. sceneIsChanged lets this happen only once for each instance.
 */
using System.Collections;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(NextSceneStatus))]
    public class ChangeScene : MonoBehaviour, IOnClickAction
    {
        [SerializeField]
        private ScenesList nextScene;

        [SerializeField]
        private ScenePos nextScenePos;

        [SerializeField]
        private ComicList nextComic;

        [SerializeField]
        private ScenesList nextSceneAfterComic;

        [SerializeField]
        private float timeToChangeScene;

        [SerializeField]
        private NextSceneStatus nextSceneStatus;

        public bool isBusStation;
        public MiniBus miniBus;
        public bool nextZoneHasBusStation;
        private bool sceneIsChanged;

        public void SetActionBehaviour(ActionManager actionManager)
        {
            // Any click after the first is ignored, even while the delay is still running.
            if (sceneIsChanged)
                return;
            
            sceneIsChanged = true;
            StartCoroutine(GoNextScene());
        }

        private IEnumerator GoNextScene()
        {
            yield return Yielding.Get(timeToChangeScene);
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextComic, nextSceneAfterComic, isBusStation, miniBus, nextZoneHasBusStation);
        }
    }
}
