/*
 * On click, waits timeToChangeScene and then passes its configured destination, comic settings and
 * mini-bus settings to Season2NextSceneStatus. The sceneIsChanged latch is never reset, so only
 * the first click ever starts the change.
 */
using System.Collections;
using Assets.ZalvaFen.Scene;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(Season2NextSceneStatus))]
    public class Season2ChangeScene : MonoBehaviour, Season2IOnClickAction
    {
        [SerializeField] private ScenesList nextScene;
        [SerializeField] private ScenePos nextScenePos;

        [SerializeField] private bool nextSceneIsComic;
        [SerializeField] private ComicList nextComic;
        [SerializeField] private ScenesList nextSceneAfterComic;

        [SerializeField] private float timeToChangeScene;

        [SerializeField] private Season2NextSceneStatus nextSceneStatus;

        public bool isBusStation;
        public MiniBus miniBus;
        public bool nextZoneHasBusStation;
        /// <summary>
        /// Set on the first click so that repeated clicks during the delay do not queue more scene
        /// loads.
        /// </summary>
        bool sceneIsChanged;

        public void SetActionBehaviour(Season2ActionManager actionManager)
        {
            if (sceneIsChanged) { return; }
            sceneIsChanged = true;
            StartCoroutine(GoNextScene());
        }

        IEnumerator GoNextScene()
        {
            // Yields Yielding.Get(timeToChangeScene) before handing off.
            yield return Yielding.Get(timeToChangeScene);
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextSceneIsComic, nextComic, nextSceneAfterComic, isBusStation, miniBus, nextZoneHasBusStation);
        }
    }   
}
