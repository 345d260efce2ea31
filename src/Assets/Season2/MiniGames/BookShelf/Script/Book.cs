/*
 * Makes a book join its shelf's selection flow when clicked, gated by the level manager's tutorial
 * flag or the book's own tutorial flag. A click sets the selected flag, fires the Select trigger
 * and the Take sound, then hands the book to the shelf through Init. Deselecting pairs
 * UnSelectBook with PlayUnSelectAnimation.
 */
using UnityEngine;
using Season2.MiniGames.BookShelf.Script;

namespace Assets.Season2.MiniGames.BookShelf.Script
{
    public class Book : MonoBehaviour
    {
        /// <summary>
        /// Hashed once and shared by every book, so triggers aren't looked up by string on each
        /// click.
        /// </summary>
        private static readonly int Select = Animator.StringToHash("Select");
        private static readonly int UnSelect = Animator.StringToHash("UnSelect");

        [SerializeField] private global::Season2.MiniGames.BookShelf.Script.BookShelf shelf;
        public int index;
        private Animator animator;
        public SpriteRenderer spriteRenderer;
        private bool isSelected;
        public bool hasTutorialEvent;


        /// <summary>
        /// The animator stays null until Start runs, so calling either play method earlier throws.
        /// </summary>
        private void Start()
        {
            animator = GetComponent<Animator>();
        }

        private void OnMouseDown()
        {
            if (LibraryLevelManager.Instance.TutorialDone || hasTutorialEvent)
            {
                if (shelf.NotReady)
                {
                    return;
                }


                // The selected flag stops one book registering twice, and a non-null secondBook
                // blocks any new pick.
                if (!isSelected && shelf.secondBook == null)
                {
                    isSelected = true;
                    PlaySelectAnimation();
                    shelf.Init(this);
                }
            }
        }


        public void PlaySelectAnimation()
        {
            animator.SetTrigger(Select);
            LibraryLevelManager.Instance.PlaySfxSound("Take");
        }

        public void PlayUnSelectAnimation()
        {
            animator.SetTrigger(UnSelect);
            LibraryLevelManager.Instance.PlaySfxSound("Give");
        }

        public void UnSelectBook()
        {
            // Clearing the flag lets the book be clicked again; no animation plays here.
            isSelected = false;
            shelf.ClearBookCache();
        }

        public void SetTutorialEvent(bool _status)
        {
            hasTutorialEvent = _status;
        }
    }
}
