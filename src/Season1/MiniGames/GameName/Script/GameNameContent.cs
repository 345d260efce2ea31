/*
 * A draggable word tile. Clicking selects it and plays a pick sound, holding the mouse button
 * drags it with the cursor, and releasing it over a GameNameTargetBox hands it to that box and
 * hides it. An unselected tile eases back to the position Start recorded. When CanNotMove is set,
 * a click instead swaps the tile for cloneBox and credits targetBox.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.GameName.Script
{
    public class GameNameContent : MonoBehaviour
    {
        public Text myText;
        public RectTransform rect;
        private Vector3 firstPos;
        [SerializeField] private bool selected;
        private Collider2D collider2;
        private Vector3 mousePos;
        public GameNameContent cloneBox;
        /// <summary>
        /// Set on a clone that Click reveals, so the clone's trigger never drops it into a box; its
        /// own Click clears it.
        /// </summary>
        private bool backToStart;
        public int categoryIndex;
        public int firstWordIndex;
        public GameNameTargetBox targetBox;
        private Camera newCamera;
        [SerializeField] private AudioData pickAudioData;

        public bool CanNotMove { private get; set; }


        private Vector3 MousePos => newCamera.ScreenToWorldPoint(Input.mousePosition);

        private void Start()
        {
            newCamera = Camera.main;
            rect = GetComponent<RectTransform>();
            firstPos = rect.anchoredPosition;
            collider2 = GetComponent<Collider2D>();
        }

        public void Click()
        {
            SoundManagerData.Instance.PlayFx(pickAudioData);
            GameNameLevel.instance.Click(this);
            selected = true;
            backToStart = false;
            // A fixed word is not dragged: it hides, shows its clone and is added to the target
            // box's count.
            if (CanNotMove)
            {
                gameObject.SetActive(false);
                cloneBox.gameObject.SetActive(true);
                cloneBox.backToStart = true;
                targetBox.AddToTrueWordsCount(this);
                targetBox.TurnItOn(true);
            }
        }

        public void UnClick()
        {
            selected = false;
        }

        private void Update()
        {
            if (CanNotMove)
                return;

            // Each frame covers a deltaTime fraction of the remaining distance, so the return
            // slows as the tile nears firstPos.
            if (!selected)
                rect.anchoredPosition = Vector3.Slerp(rect.anchoredPosition, firstPos, Time.deltaTime);
            WordMove();
        }

        private void WordMove()
        {
            mousePos = MousePos;
            // The z is forced to 0 so the dragged tile stays on the plane of the other tiles.
            mousePos.z = 0;
            if (!Input.GetMouseButton(0))
                return;
            if (!selected)
                return;
            transform.position = mousePos;
            collider2.enabled = true;
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // Only a released tile drops, because UnClick clears selected; a held tile can pass
            // over boxes without triggering them.
            if (selected)
                return;
            if (!other.GetComponent<GameNameTargetBox>())
                return;
            if (backToStart)
                return;
            other.GetComponent<GameNameTargetBox>().CreateBox(this);
            gameObject.SetActive(false);
        }
    }
}
