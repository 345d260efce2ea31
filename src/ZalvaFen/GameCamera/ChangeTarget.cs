/*
 * Looks up an ICamera component on the same GameObject when Start runs.
 */
using UnityEngine;

namespace ZalvaFen.GameCamera
{
    public class ChangeTarget : MonoBehaviour
    {
        private ICamera iCamera;
        // Use this for initialization
        void Start()
        {
            iCamera = GetComponent<ICamera>();
        }
    }
}
