/*
 * A box that collects the pictures of one category. It holds how many matching pictures it still
 * needs: each matching image raises the count during setup, a correct drop lowers it and a wrong
 * drop raises it. When the count reaches zero, the box tells the level it is filled, and when the
 * count rises again it tells the level it is open. Removing a placed picture reverses its drop.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.SamePic.Script
{
    public class SamePictureTargetBox : MonoBehaviour
    {
        [SerializeField] private Image titleImage;
        [SerializeField] private Transform targetPos;

        /// <summary>
        /// Set by the level at setup and compared with each picture's imageIndex.
        /// </summary>
        [SerializeField] private int imageIndex;

        [SerializeField] private AudioData audioData;
        
        [SerializeField] private int trueImageNumber;

        private int TrueImageNumber
        {
            get => trueImageNumber;
            set => trueImageNumber = value;
        }

        /// <summary>
        /// Makes sure the level hears of a fill or an unfill only once per change, so filledBox
        /// stays in step.
        /// </summary>
        private bool isTargetFilled;

        private System.Collections.IEnumerator Start()
        {
            // Waits 2 seconds so the level's setup has counted matches; a box with no matching
            // pictures counts as filled then, unless a drop has filled it already.
            yield return new WaitForSeconds(2f);

            if (TrueImageNumber == 0 && !isTargetFilled)
            {
                SamePictureLevel.instance.DecreaseFilledBox();
                isTargetFilled = true;
            }
        }

        public void CreateBox(SamePictureImages box)
        {
            SoundManagerData.Instance.PlayFx(audioData);
            
            if (box.imageIndex == imageIndex)
            {
                var clone = Instantiate(box, targetPos);
                clone.cloneBox = box;
                clone.canNotMove = true;
                clone.TargetBox = this;

                // Example: with 2 needed, two correct drops give 0 and the level's count drops by
                // one.
                TrueImageNumber--;

                if (isTargetFilled || TrueImageNumber > 0) return;
                SamePictureLevel.instance.DecreaseFilledBox();
                isTargetFilled = true;
            }
            else
            {
                var clone = Instantiate(box, targetPos);

                clone.cloneBox = box;
                clone.myImage.color = Color.black;
                clone.canNotMove = true;
                clone.TargetBox = this;

                // A wrong picture, shown black, adds one more needed picture and reopens a filled
                // box.
                TrueImageNumber++;

                if (trueImageNumber <= 0 || !isTargetFilled) return;
                SamePictureLevel.instance.IncreaseFilledBox();
                isTargetFilled = false;
            }
        }
        
        /// <summary>
        /// Undoes CreateBox for a picture taken out: a correct one raises the need and a wrong one
        /// lowers it.
        /// </summary>
        public void AddTrueImageCount(SamePictureImages box)
        {
            if (box.imageIndex == imageIndex)
            {
                trueImageNumber++;
                if (trueImageNumber <= 0 || !isTargetFilled) return;
                SamePictureLevel.instance.IncreaseFilledBox();
                isTargetFilled = false;
            }
            else
            {
                TrueImageNumber--;

                if (isTargetFilled || TrueImageNumber > 0) return;
                SamePictureLevel.instance.DecreaseFilledBox();
                isTargetFilled = true;
            }
        }

        public void TurnItOn(bool state)
        {
            transform.GetComponent<Collider2D>().enabled = state;
        }

        public void SetImage(Sprite pic)
        {
            titleImage.sprite = pic;
        }

        public void SetImageIndex(int indexOfImage)
        {
            imageIndex = indexOfImage;
        }

        public void SetTrueWordCount(int indexOfImage)
        {
            if (indexOfImage == imageIndex)
            {
                trueImageNumber++;
            }
        }
    }
}
