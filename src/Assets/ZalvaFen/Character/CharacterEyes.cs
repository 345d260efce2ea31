/*
 * Moves one Spine bone to a configured local position whenever the playing animation matches an
 * entry in eyePositions. Start caches the skeleton and the bone, then hooks the animation's
 * UpdateComplete event, so the lookup runs once per skeleton update after the animation has been
 * applied.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

namespace Assets.ZalvaFen.Character
{
    /// <summary>
    /// To make the character gaze more natural, "eyeXPosition", "eyeYPosition" values are changed according to the animation
    /// </summary>
    public class CharacterEyes : MonoBehaviour
    {
        /// <summary>
        /// Looked up once in Start, so changing it afterwards has no effect.
        /// </summary>
        [SpineBone] public string boneName;
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        private Skeleton skeleton;
        private Bone bone;

    
        [System.Serializable]
        public class EyePosition
        {
            [SpineAnimation]
            public string animationName;
            [Range(-2, 2)]
            public float eyeXPosition;
            [Range(-2, 2)]
            public float eyeYPosition;
        }
        public EyePosition[] eyePositions;
    
        private Vector2 pos;
        private void Start()
        {
            skeleton = skeletonAnimation.Skeleton;
            bone = skeleton.FindBone(boneName);
            skeletonAnimation.UpdateComplete += SkeletonAnimation_UpdateComplete;

        }
        private void SkeletonAnimation_UpdateComplete(ISkeletonAnimation _iSkeleton)
        {
       
            for (int i = 0; i < eyePositions.Length; i++)
            {
                // Matching is by exact animation name. With several matching entries, the last one
                // wins. With none, this handler leaves the bone alone.
                if (skeletonAnimation.AnimationName == eyePositions[i].animationName)
                {
                    pos = new Vector2(eyePositions[i].eyeYPosition, eyePositions[i].eyeXPosition);
                    bone.SetLocalPosition(pos);
                }
            }
        }
    }
}
