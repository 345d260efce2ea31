/*
 * Starts a screen fade by playing the "FadeIn" or "FadeOut" state on a serialized Animator, whose
 * controller must contain states with those exact names.
 */
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class FadeScreen : MonoBehaviour
    {
        [SerializeField]
        private Animator fadeAnimator;
        /// <summary>
        /// Fade In
        /// </summary>
        public void FadeIn()
        {
            fadeAnimator.Play("FadeIn");
        }
        /// <summary>
        /// Fade Out
        /// </summary>
        public void FadeOut()
        {
            fadeAnimator.Play("FadeOut");
        }

        protected FadeScreen(Animator fadeAnimator)
        {
            this.fadeAnimator = fadeAnimator;
        }
    }
}
