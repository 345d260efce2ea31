/*
 * Lets the player sort the books on one shelf by picking two books, which then trade places. Init
 * collects the first and second picks, and the second pick starts ChangeBooks. After half a
 * second, ChangeBooks swaps the two books' local positions, index values and sorting orders and
 * mirrors the swap in booksIndex and bookList. RefreshSort then compares booksIndex with trueSort
 * and, on a match, plays the completion particle and sound and asks LibraryLevelManager for the
 * next level one second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Season2.MiniGames.BookShelf.Script;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season2.MiniGames.BookShelf.Script
{
    public class BookShelf : MonoBehaviour
    {
        /// <summary>
        /// booksIndex and bookList start in the order of the books array and are swapped by
        /// position, so each book's index value must be a valid position in both lists.
        /// </summary>
        private readonly List<int> booksIndex = new List<int>();
        private readonly List<Book> bookList = new List<Book>();
    
        [SerializeField] private int[] trueSort;
        [SerializeField] private Book[] books;

        private Book firstBook;
        private Vector3 firstBookPosition;
        private int firstBookIndex;

        [HideInInspector]
        public Book secondBook;
        private int secondBookIndex;
        private Vector3 secondBookPosition;

        public bool NotReady { get; private set; }
    
        [SerializeField] private CompleteParticle completeParticle;

        void Start()
        {
            for (var i = 0; i < books.Length; i++)
            {
                booksIndex.Add(books[i].index);

                bookList.Add(books[i]);
            }
        }

        public void Init(Book _book)
        {
            // Further picks are ignored until ClearBookCache empties both slots; ChangeBooks does
            // not clear them itself.
            if (firstBook != null && secondBook != null) return;
            
            if (firstBook == null)
            {
                firstBook = _book;
                firstBookPosition = _book.transform.localPosition;
                firstBookIndex = _book.index;
                
                return;
            }
            
            secondBook = _book;
            secondBookPosition = _book.transform.localPosition;
            secondBookIndex = _book.index;
            
            StartCoroutine(ChangeBooks());
        }

        private IEnumerator ChangeBooks()
        {
            yield return Yielding.Get(0.5f);
            
            // Only the two picked books change: each takes the other's saved local position and
            // index.
            for (var i = 0; i < bookList.Count; i++)
            {
                if (books[i] == firstBook)
                {
                    firstBook.transform.localPosition = secondBookPosition;
                    firstBook.index = secondBookIndex;
                }

                if (books[i] == secondBook)
                {
                    secondBook.transform.localPosition = firstBookPosition;
                    secondBook.index = firstBookIndex;
                }
            }
            
            RefreshSpriteLayer(firstBook, secondBook);
            ReplaceIndexOfBooks(firstBookIndex, secondBookIndex);
            
            firstBook.PlayUnSelectAnimation();
            secondBook.PlayUnSelectAnimation();
            
            RefreshSort();
        }

        public void ClearBookCache()
        {
            firstBook = null;
            secondBook = null;
        }

        /// <summary>
        /// Example: with booksIndex [0,1,2], picking the books with index 0 and 2 swaps positions 0
        /// and 2, giving [2,1,0]. The same swap is applied to bookList.
        /// </summary>
        private void ReplaceIndexOfBooks(int _firstIndex, int _secondIndex)
        {
            //Replace books index
            var index = booksIndex[_firstIndex];
            booksIndex[_firstIndex] = booksIndex[_secondIndex];
            booksIndex[_secondIndex] = index;

            var book = bookList[_firstIndex];
            bookList[_firstIndex] = bookList[_secondIndex];
            bookList[_secondIndex] = book;
        }

        private void RefreshSpriteLayer(Book _firstBook, Book _secondBook)
        {
            var firstSortingLayer = _firstBook.spriteRenderer.sortingOrder;
            var secondSortingLayer = _secondBook.spriteRenderer.sortingOrder;
            
            _firstBook.spriteRenderer.sortingOrder = secondSortingLayer;
            _secondBook.spriteRenderer.sortingOrder = firstSortingLayer;
        }

        private void RefreshSort()
        {
            // SequenceEqual needs the same length and the same values in the same order, so a
            // single misplaced book blocks completion.
            if (!trueSort.SequenceEqual(booksIndex)) return;

            // NotReady becomes true once the shelf matches and is never set back in this class.
            NotReady = true;
            
            //Play particle after sorted
            completeParticle.PlayCompleteParticle();
            
            //Play next level sound
            LibraryLevelManager.Instance.PlaySfxSound("NextLevel");
            
            StartCoroutine(GoNextLevel(1));
        }

        private IEnumerator GoNextLevel(float delay)
        {
            yield return Yielding.Get(delay);
            LibraryLevelManager.Instance.GoNextLevel();
        }
    }
}
