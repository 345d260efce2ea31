/*
 * Holds inspector-set camera settings for the next scene and writes them through
 * PlayerPrefsManager setters, whose matching getters CameraController reads in Start. The zoom
 * group and the position group are independent; when a group's flag is off, only its status flag
 * is written as false and the rest of that group is not written.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.GameCamera
{
    [System.Serializable]
    public class CameraStatus
    {
        [SerializeField] private bool zoomAtNextScene;
        [SerializeField] private float firstCameraZoom;
        [SerializeField] private float targetCameraZoom;
        [SerializeField] private bool hasDelayForCameraZoom;
        [SerializeField] private float delayTimeForZoom;
        [SerializeField] private bool changeCameraPos;
        [SerializeField] private bool hasDelayForCameraPos;
        [SerializeField] private float delayTimeForCameraPos;

        /// <summary>
        /// Must run before the next scene's CameraController runs Start for these settings to apply
        /// there.
        /// </summary>
        public void SetStatusForNextScene()
        {
            if (zoomAtNextScene)
            {
                PlayerPrefsManager.SetZoomStatus(true);
                PlayerPrefsManager.SetFirstCameraZoom(firstCameraZoom);
                PlayerPrefsManager.SetTargetCameraZoom(targetCameraZoom);
                PlayerPrefsManager.SetDelayStatusForCameraZoom(hasDelayForCameraZoom);
                PlayerPrefsManager.SetTimeForZoom(delayTimeForZoom);
            }
            else
            {
                PlayerPrefsManager.SetZoomStatus(false);
            }
            if (changeCameraPos)
            {
                PlayerPrefsManager.SetCameraPosStatus(true);
                PlayerPrefsManager.SetDelayStatusForChangeCameraPos(hasDelayForCameraPos);
                PlayerPrefsManager.SetTimeForChangeCameraPos(delayTimeForCameraPos);

            }
            else
            {
                PlayerPrefsManager.SetCameraPosStatus(false);
            }
        }
    }
}
