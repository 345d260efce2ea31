/*
 * Toggles an inventory bag open or closed, playing the same sound both ways and starting the
 * matching animator state by name.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class Bag : MonoBehaviour
    {
        public Animator bagAnimator;
        [SerializeField] private AudioData bagFx;
        /// <summary>
        /// Tracks the last requested state rather than the animator's, so each press of the toggle
        /// flips it.
        /// </summary>
        private bool BagIsOpen { get; set; }
        
        public void BagButton()
        {
            if (BagIsOpen)
            {
                CloseBag();
            }
            else
            {
                OpenBag();
            }
        }
        
        public void OpenBag()
        {
            BagIsOpen = true;
            SoundManagerData.Instance.PlayFx(bagFx,0);
            bagAnimator.Play("OpenBag");
        }

        private void CloseBag()
        {
            BagIsOpen = false;
            SoundManagerData.Instance.PlayFx(bagFx,0);
            bagAnimator.Play("CloseBag");
        }
    }
}
