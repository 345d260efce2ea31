/*
 * A draggable picture for the matching game. While it is selected and the button is held, it
 * follows the mouse. When let go, it slides back to its start slot unless it rests over a target
 * box, which then places a copy inside and hides this one. Clicking a placed copy hides the copy,
 * shows the original again and has the box undo its count.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.SamePic.Script
{
    public class SamePictureImages : MonoBehaviour
    {
        public Image myImage;
        public RectTransform rect;

        private Vector3 firstPos;
        [SerializeField] private bool selected;

        private Collider2D collider2;

        private Vector3 mousePos;
        public bool canNotMove;
        public SamePictureImages cloneBox;
        private bool backToStart;

        public int imageIndex;

        public SamePictureTargetBox TargetBox { private get; set; }

        private void Start()
        {
            myCamera = Camera.main;

            rect = GetComponent<RectTransform>();
            // The level positions this image in its grid slot before Start runs, so firstPos is
            // that slot.
            firstPos = rect.anchoredPosition;
            collider2 = GetComponent<Collider2D>();
        }

        /// <summary>
        /// Shifts the converted world point 10 units along z from the camera's plane.
        /// </summary>
        private Vector3 MousePos => myCamera.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);

        public void Click()
        {
            SoundManagerData.Instance.PlayFx(audioData);

            SamePictureLevel.instance.Click(this);
            selected = true;
            backToStart = false;
            // Only copies placed inside a target box have canNotMove set, so the rest of Click
            // applies to them alone.
            if (!canNotMove) return;
            gameObject.SetActive(false);
            cloneBox.gameObject.SetActive(true);
            // backToStart stops the reshown original from dropping into a box again until it is
            // clicked.
            cloneBox.backToStart = true;
            TargetBox.AddTrueImageCount(this);
            TargetBox.TurnItOn(true);
        }

        public void UnClick()
        {
            selected = false;
        }

        private void Update()
        {
            if (canNotMove) return;
            if (!selected)
            {
                // Slerp with deltaTime covers a fraction of the remaining distance each frame,
                // easing the image home.
                rect.anchoredPosition = Vector3.Slerp(
                    rect.anchoredPosition, firstPos, Time.deltaTime);
            }

            ImageMove();
        }

        private void ImageMove()
        {
            if (!Input.GetMouseButton(0)) return;
            if (!selected) return;
            transform.position = MousePos;
            collider2.enabled = true;
        }

        /// <summary>
        /// Drops happen only while the picture is not selected, that is after UnClick.
        /// </summary>
        private void OnTriggerStay2D(Collider2D other)
        { if (selected) return;
            
            if (!other.GetComponent<SamePictureTargetBox>()) return;
            
            if (backToStart) return;
            other.GetComponent<SamePictureTargetBox>().CreateBox(this);
            gameObject.SetActive(false);
        }
        
        public Animator imageAnimator;
        
        private Camera myCamera;
        
        [SerializeField] private AudioData audioData;
    }
}
