/*
 * Plays the star fade animation when a star is lost, emits one particle 0.4 s later and marks the
 * star lost after another 0.4 s. StarLost starts the sequence, and the isStarLost flag blocks
 * later calls once Timer has finished.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class MiniGameHudLostStar : MonoBehaviour
    {
        [SerializeField] private Animator animator;
        public bool isStarLost;
        public float lostTime;
        [SerializeField] private ParticleSystem starParticle;

        private const float FirstTime = 0.4f;
        private const float SecondTime = 0.4f;

        public void StarLost()
        {
            // isStarLost becomes true only at the end of Timer, 0.8 s after the first call, so the
            // guard takes effect from then on.
            if (isStarLost)
            {
                return;
            }

            animator.Play("StarFade");
            StartCoroutine(Timer());
        }

        private IEnumerator Timer()
        {
            yield return Yielding.Get(FirstTime);

            starParticle.Emit(1);

            yield return Yielding.Get(SecondTime);

            isStarLost = true;
        }
        
    }
}
