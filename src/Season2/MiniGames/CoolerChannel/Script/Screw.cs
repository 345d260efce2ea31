/*
 * Lets the player unscrew a screw by circling the mouse around it once the screwdriver is taken. A
 * click moves the screwdriver animation onto the screw and asks CoolerGate to zoom in. Each
 * counted turn enlarges the screw and plays the driver animation. After more than ten turns the
 * screw drops out and the camera zooms out. CoolerGate then counts one removal.
 */
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using UnityEngine;

namespace Season2.MiniGames.CoolerChannel.Script
{
    public class Screw : MonoBehaviour
    {
        private bool getDriver = false;
        [SerializeField] private Camera newCamera;
        [SerializeField] private float rotateSpeed = 5;

        private Vector2 direction;
        private float angle;

        [SerializeField] private CoolerGate coolerGate;
        [SerializeField] private Rigidbody2D screwRigidbody;
        public ScrewButton screwButton;

        private readonly int screw = Animator.StringToHash("Screw");
        private readonly int screwBack = Animator.StringToHash("ScrewBack");
        [SerializeField] private Animator screwDriverAnimation;
        [SerializeField] private GameObject tutorial;

        [SerializeField] private AudioSource screwAudioSource;

        private readonly int showStroke = Animator.StringToHash("ShowStroke");
        [SerializeField] private Animator strokeAnimator;

        [SerializeField] private GameObject stroke;

        void Start()
        {
            strokeAnimator.Play(showStroke);
        }

        private void OnMouseDown()
        {
            if (!screwButton.ScrewIsTaken) return;
            ZoomToThisScrew();
        }

        void ZoomToThisScrew()
        {
            getDriver = true;
            Vector3 pos = transform.position;
            screwDriverAnimation.transform.position = pos;
            coolerGate.ZoomIn = true;
            coolerGate.CurrentPosition = pos;
        }
        void Update()
        {
            if (!screwButton.ScrewIsTaken) return;
            ScrewRotation();
        }

        private float lastAngle = 0;
        private int fullRotations;

        void ScrewRotation()
        {
            if (Input.GetMouseButton(0) && getDriver)
            {
                direction = newCamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
                // The angle is measured around a point 0.25 units left of and below the screw; the
                // screw turns with the mouse only after the first counted turn.
                angle = Mathf.Atan2(direction.y + .25f, direction.x + .25f) * Mathf.Rad2Deg;
                if (fullRotations > 0)
                {
                    transform.rotation = Quaternion.Euler(0, 0, angle);
                    screwDriverAnimation.speed = 1;
                }
                // Angles now fall between -270 and 90, so the raw atan2 wrap from 180 to -180
                // shows up as a jump of nearly 360.
                angle -= 90;


                // A drop over 270 means the mouse crossed the left side counterclockwise, e.g. 85
                // to -265 gives 350 and counts a turn; the reverse crossing undoes one, never
                // below zero.
                if (lastAngle - angle > 270)
                {
                    fullRotations++;
                    // Scale grows by 1/25 per turn, so ten turns give 1.4.
                    transform.localScale = new Vector3(1 + fullRotations / 25f, 1 + fullRotations / 25f);
                    screwDriverAnimation.Play(screw);
                    PlaySound();
                }

                else if (angle - lastAngle > 270 && fullRotations > 0)
                {
                    fullRotations--;
                    transform.localScale = new Vector3(1 + fullRotations / 25f, 1 + fullRotations / 25f);
                    screwDriverAnimation.Play(screwBack);
                    PlaySound();
                }
                lastAngle = angle;

                // The eleventh turn finishes the screw; the method keeps running after
                // SetActive(false), so the rigidbody is still detached and made Dynamic for
                // physics.
                if (fullRotations > 10)
                {
                    getDriver = false;
                    coolerGate.ZoomOut = true;
                    coolerGate.CheckForDoneGame(1);
                    gameObject.SetActive(false);
                    screwRigidbody.transform.parent = null;
                    screwRigidbody.bodyType = RigidbodyType2D.Dynamic;
                    stroke.SetActive(false);
                    screwAudioSource.Stop();
                }
                screwDriverAnimation.transform.localScale = transform.localScale;

            }
            if (Input.GetMouseButtonUp(0))
            {
                // Release freezes the driver animation and sound; holding again with at least one
                // turn sets speed back to 1 above.
                screwDriverAnimation.speed = 0;
                screwAudioSource.Stop();
            }
        }

        void PlaySound()
        {
            // The clip starts only when it is not already playing, so quick successive turns do
            // not restart it.
            if (!screwAudioSource.isPlaying)
            {
                screwAudioSource.Play();
            }
        }
    }
}
