/*
 * Sets the camera controller's offset to one value while this object is enabled and to another
 * when it is disabled, so toggling the object switches the camera framing.
 */
using ZalvaFen.GameCamera;
using UnityEngine;

namespace Season2.StadiumSaloon.Script
{
    public class CameraOffset : MonoBehaviour
    {
        [SerializeField] private Season2CameraController cameraController;
        [SerializeField] private Vector3 offsetOnEnable;
        [SerializeField] private Vector3 offsetOnDisable;

        private void OnEnable()
        {
            cameraController.offset = offsetOnEnable;
        }

        private void OnDisable()
        {
            cameraController.offset = offsetOnDisable;
        }
    }
}
