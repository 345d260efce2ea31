/*
 * Moves the main camera each frame toward the character. For the first second after Start, and
 * again after EndCameraFallow, it tracks the character's x plus 3 and the character's y. Once
 * following starts, it tracks x plus PositionOffset.x, drifts y toward the fixed PositionOffset.y,
 * and eases the orthographic size toward CameraZoom. The jump and slide methods raise or lower the
 * zoom target by 0.2 and restore the default after a half-second yield.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class Manager_Camera : MonoBehaviour
    {
        public static Manager_Camera Instance;

        public Transform Character;
        public Vector3 PositionOffset;
        private readonly WaitForSeconds waitForSeconds = new WaitForSeconds(0.5f);
        public float Smooth = 4;
        public float CameraZoom = 10.5f;
        private float _cameraDefaultZoom = 10.5f;
        private bool _cameraFallow;
        private Vector3 _cameraPosition;
        private Camera myCamera;

        private void Awake()
        {
            Instance = this;
        }

        private float time;
        private const float Delay = 0.5f;

        void Start()
        {
            CameraZoom = _cameraDefaultZoom;
            myCamera = Camera.main;
            _cameraPosition = myCamera.transform.position;
            // Until this delayed call runs, Update uses the non-following branch.
            Invoke("StartCameraFallow", 1);
        }

        public void CameraJumpZoom()
        {
            StartCoroutine(CameraZoomReset(true));
        }

        public void CameraSlideZoom()
        {
            StartCoroutine(CameraZoomReset(false));
        }

        /// <summary>
        /// Each pulse restores the default when its own wait ends. A pulse started shortly after
        /// another can therefore be cut short by the first one's reset.
        /// </summary>
        private IEnumerator CameraZoomReset(bool zoomPlus)
        {
            if (zoomPlus)
            {
                CameraZoom = _cameraDefaultZoom + 0.2f;

                yield return Yielding.Get(0.5f);

                CameraResetZoom();
            }
            else
            {
                CameraZoom = _cameraDefaultZoom - 0.2f;
                yield return Yielding.Get(0.5f);
                CameraResetZoom();
            }
        }

        private void CameraResetZoom()
        {
            CameraZoom = _cameraDefaultZoom;
        }

        void StartCameraFallow()
        {
            _cameraFallow = true;
        }

        public void EndCameraFallow()
        {
            _cameraFallow = false;
        }

        void Update()
        {
            if (_cameraFallow)
            {
                // Lerp with a per-frame factor gives exponential easing: at 60 fps the size closes
                // about 1.7% of the remaining gap each frame.
                myCamera.orthographicSize =
                    Mathf.Lerp(myCamera.orthographicSize, CameraZoom, 1f * Time.deltaTime);
                // With Smooth 4 at 60 fps, x closes about 6.7% of its gap per frame and y only
                // about 2.2%, since y uses Smooth/3. z is held at -10 in both branches.
                _cameraPosition = new Vector3(Mathf.Lerp(_cameraPosition.x, Character.position.x + PositionOffset.x,
                        Smooth * Time.deltaTime),
                    Mathf.Lerp(_cameraPosition.y, PositionOffset.y, Smooth / 3 * Time.deltaTime), -10);
                myCamera.transform.position = _cameraPosition;
            }
            else
            {
                // In this branch the zoom is not eased, and y follows the character at the full
                // Smooth rate.
                _cameraPosition = new Vector3(Mathf.Lerp(_cameraPosition.x, Character.position.x + 3,
                        Smooth * Time.deltaTime),
                    Mathf.Lerp(_cameraPosition.y, Character.position.y, Smooth * Time.deltaTime), -10);
                myCamera.transform.position = _cameraPosition;
            }
        }
    }
}
