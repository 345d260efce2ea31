/*
 * Turns the referenced Spine SkeletonAnimation on when a camera starts seeing this object's
 * renderer and off when no camera sees it, so hidden skeletons skip their updates.
 */
using Spine.Unity;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class ActiveSpineAnimation : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation skeletonAnimation;

        private void OnBecameVisible()
        {
            if (!skeletonAnimation.enabled)
                skeletonAnimation.enabled = true;
        }

        private void OnBecameInvisible()
        {
            if (skeletonAnimation.enabled)
                skeletonAnimation.enabled = false;
        }
    }
}
