/*
 * A click action for an object that can be picked up. The first click starts the camera zoom, and
 * the item is taken only on a click made after CameraController reports the zoom is done. Taking
 * the item records it through the event manager, opens the bag and may mark the current mission
 * done. The object is then hidden. With afterClickChangeScene set, the item is taken only if
 * takeItemAfterClick is set, and the scene loads after delayForSceneChange.
 */
using System.Collections;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class Equipment : MonoBehaviour, IOnClickAction
    {
        [SerializeField]
        private GameObject objectToTake;

        [SerializeField]
        private Missions.MissionName itemName;

        [SerializeField]
        private Missions.NameItem itemIndex;
        public bool afterClickChangeScene;
        public bool takeItemAfterClick;

        public float delayForSceneChange;
        public ScenesList nextScene;

        [SerializeField]
        private ScenePos nextScenePos;

        [SerializeField]
        private ComicList nextComic;

        [SerializeField]
        private ScenesList nextSceneAfterComic;

        public NextSceneStatus nextSceneStatus;

        public void SetActionBehaviour(ActionManager actionManager)
        {
            // A local function that uses the actionManager passed to this call.
            void GetObject()
            {
                GameManager.Instance.eventManager.SetMissionStatus(true, (int)itemName, (int)itemIndex);
                GameManager.Instance.gameHud.bag.OpenBag();
                if (actionManager.whenClickedCurrentMissionDone)
                    DoneMission.DoneCurrentMission(actionManager);
            }

            // IsClicked is cleared by ActionTrigger when the player moves out of range, so the
            // next approach zooms again.
            if (!actionManager.IsClicked)
            {
                actionManager.IsClicked = true;
                if (actionManager.zoomWhenClicked)
                {
                    actionManager.CameraController.SelectedObject = transform;
                    actionManager.CameraController.TargetZoom = actionManager.targetZoom;
                    actionManager.CameraController.ZoomCameraWhenTouch = true;
                }
            }

            // A click made before the zoom has finished only starts the zoom and takes nothing.
            if (actionManager.CameraController.ZoomIsDone)
            {
                if (!afterClickChangeScene)
                {
                    GetObject();
                    objectToTake.SetActive(false);
                }
                else
                {
                    if (takeItemAfterClick)
                        GetObject();
                    
                    // The object is hidden right away, before the delayed scene change.
                    objectToTake.SetActive(false);
                    StartCoroutine(GoNextScene());
                }
            }
        }
        private IEnumerator GoNextScene()
        {
            yield return Yielding.Get(delayForSceneChange);
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextComic, nextSceneAfterComic, false, null, false);
        }
    }
}
