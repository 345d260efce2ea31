/*
 * Target area for one category and one first word. It counts the word boxes that belong to it and
 * reports that count to GameNameLevel after one second. On each drop it spawns a copy of the word
 * box, coloured green when both indices match and red otherwise. A match lowers the shared
 * outstanding count and a mismatch raises it. AddToTrueWordsCount applies the opposite change when
 * a box is taken back out.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.GameName.Script
{
    public class GameNameTargetBox : MonoBehaviour
    {
        
        [SerializeField] private Text categoryTitle;
        [SerializeField] private int categoryIndex;
        [SerializeField] private int firstWordIndex;
        [SerializeField] private Transform targetPos;
        /// <summary>
        /// Correct words not yet placed plus wrong words present; it moves in step with
        /// GameNameLevel's total.
        /// </summary>
        [SerializeField] private int trueWordNumber;
        [SerializeField] private AudioData createAudioData;
        private int TrueWordNumber
        {
            get => trueWordNumber;
            set => trueWordNumber = value;
        }
        private System.Collections.IEnumerator Start()
        {
            // The one-second wait lets GameNameLevel's Start call SetTrueWordCount for every word
            // before the count is reported.
            yield return new WaitForSeconds(1);
            GameNameLevel.instance.FirstAddToTotalTrueWords(trueWordNumber);
        }
        public void CreateBox(GameNameContent box)
        {
            var clone = Instantiate(box, targetPos);
            // The clone keeps the source box, a lock flag and this target, so a later removal can
            // find them.
            clone.cloneBox = box;
            clone.CanNotMove = true;
            clone.targetBox = this;
            // Only a match on both category and first word counts as correct; anything else is
            // marked red.
            if (box.categoryIndex == categoryIndex)
            {
                if (box.firstWordIndex == firstWordIndex)
                {
                    TrueWordNumber--;
                    clone.GetComponent<Image>().color = new Color(0.4832927f, 1f, 0.1933962f);
                    GameNameLevel.instance.DecreaseFilledBox();
                }
                else
                {
                    clone.GetComponent<Image>().color = Color.red;
                    TrueWordNumber++;
                    GameNameLevel.instance.IncreaseFilledBox();
                }
            }
            else
            {
                clone.GetComponent<Image>().color = Color.red;
                TrueWordNumber++;
                GameNameLevel.instance.IncreaseFilledBox();
            }
            SoundManagerData.Instance.PlayFx(createAudioData, 0);
        }
        /// <summary>
        /// Reverses CreateBox when a box is taken out: removing a correct one raises the counts,
        /// removing a wrong one lowers them. For example, with 2 expected, one correct and one
        /// wrong drop give 2 - 1 + 1 = 2, and removing the wrong one leaves 1.
        /// </summary>
        public void AddToTrueWordsCount(GameNameContent box)
        {
            if (box.categoryIndex == categoryIndex)
            {
                if (box.firstWordIndex == firstWordIndex)
                {
                    TrueWordNumber++;
                    GameNameLevel.instance.IncreaseFilledBox();
                }
                else
                {
                    TrueWordNumber--;
                    GameNameLevel.instance.DecreaseFilledBox();
                }
            }
            else
            {
                TrueWordNumber--;
                GameNameLevel.instance.DecreaseFilledBox();
            }
        }
        public void TurnItOn(bool state)
        {
            // Turns the 2D collider on this object on or off.
            transform.GetComponent<Collider2D>().enabled = state;
        }
        public void SetTitle(string titleText)
        {
            categoryTitle.text = titleText;
        }
        public void SetTitleIndex(int indexOfCategory)
        {
            categoryIndex = indexOfCategory;
        }
        public void SetFirstWordIndex(int indexOfFirstWord)
        {
            firstWordIndex = indexOfFirstWord;
        }
        public void SetTrueWordCount(int indexOfCategory, int indexOfFirstWord)
        {
            // Counts one expected correct word for each matching word box; GameNameLevel calls it
            // for every spawned word.
            if (indexOfCategory == categoryIndex && firstWordIndex == indexOfFirstWord)
            {
                TrueWordNumber++;
            }
        }
    }
}
