/*
 * Drags the item with the pointer: a press starts following it and sets the grow target, a release
 * sets a fixed rest size, and a press under 0.2 seconds adds a quarter turn. Press and release
 * only set targets and flags; LateUpdate eases toward them each frame.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.OrganizeBag.Script
{
    public class OrganizeBagItem : MonoBehaviour
    {
        public bool Selected { get; private set; }
        private Camera newCamera;
        public float speed = 10;
        private Vector3 lastMousePos;
        private float time;
        public Vector2 nowtargetScale;
        public Vector2 targetScale;
        public Quaternion nowRotaion;
        public float speedRotaion;
        [SerializeField] GameObject shadow;
        [SerializeField] private AudioData pickUpAudioData;
        [SerializeField] private AudioData pickDownAudioData;

        /// <summary>
        /// Uses the camera cached in Start.
        /// </summary>
        private Vector3 MousePos => newCamera.ScreenToWorldPoint(Input.mousePosition);

        private void Start()
        {
            newCamera = Camera.main;
            nowRotaion = transform.rotation;
            nowtargetScale = new Vector2(0.8f, 0.8f);
        }

        private void LateUpdate()
        {
            // Each frame closes speed times frame time of the gap, about 17 percent at speed 10
            // and 60 frames per second.
            transform.localScale = Vector2.Lerp(transform.localScale, nowtargetScale, speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, nowRotaion, speedRotaion * Time.deltaTime);
            if (!Selected)
            {
                return;
            }
            // Adds the pointer's change since last frame, keeping the grab offset instead of
            // snapping.
            transform.position += MousePos - lastMousePos;

            lastMousePos = MousePos;
        }

        private void OnMouseDown()
        {
            if (GameStatusData.Instance.StatusOfGame == GameStatus.WinPopup)
            {
                return;
            }
            Selected = true;
            // Seeding here makes the first drag step zero.
            lastMousePos = MousePos;
            time = Time.time;
            nowtargetScale = targetScale;
            SoundManagerData.Instance.PlayFx(pickUpAudioData, 0f);
        }

        private void OnMouseUp()
        {
            nowtargetScale = new Vector2(0.85f, 0.85f);
            Selected = false;
            if (Time.time - time < 0.2f)
            {
                // Multiplies onto the target, so repeated taps stack quarter turns.
                nowRotaion *= Quaternion.Euler(0f, 0f, 90f);
                shadow.SetActive(false);
            }
            SoundManagerData.Instance.PlayFx(pickDownAudioData, 0f);
        }
    }
}
