/*
 * Makes characters look at each other during a conversation by offsetting one Spine bone each
 * frame while HaveTalk is set. The static helpers switch HaveTalk and the target on for the
 * contact person, the player and an optionally linked next character, and switch them off again.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace ZalvaFen.Character
{
    public class CharacterEyeController : MonoBehaviour
    {
        [SpineBone]
        public string boneName;

        [SerializeField]
        private SkeletonAnimation animated;
        private Skeleton skeleton;
        private Bone bone;

        [SerializeField]
        [Range(-10f, 10f)]
        private float eyeXPosition;

        [SerializeField]
        [Range(-10f, 10f)]
        private float eyeYPosition;

        public Transform target;

        public bool HaveTalk;

        public Transform eyePosition;

        private Vector2 EyeDirection
        {
            // The bone's local x comes from eyeYPosition and its local y from eyeXPosition.
            get { return new Vector2(eyeYPosition, eyeXPosition); }
        }

        void Start()
        {
            skeleton = animated.Skeleton;
            bone = skeleton.FindBone(boneName);

            // UpdateLocal fires after the animation has set local bone poses, so the offset set
            // here overrides whatever the animation gave this bone.
            animated.UpdateLocal += SkeletonAnimation_UpdateLocal;
        }

        private void SkeletonAnimation_UpdateLocal(ISkeletonAnimation iSkeleton)
        {
            if (HaveTalk)
                bone.SetLocalPosition(EyeDirection);
        }


        /// <summary>
        /// Each participant targets the other's eyePosition. A linked next character also looks at
        /// the player.
        /// </summary>
        public static void KeepEyesOnTheTarget(ContactPersonInteraction contactPerson)
        {
            contactPerson.characterEyeController.HaveTalk = true;
            contactPerson.characterEyeController.target = Player.Instance.CharacterEyeController.eyePosition;

            Player.Instance.CharacterEyeController.HaveTalk = true;
            Player.Instance.CharacterEyeController.target = contactPerson.characterEyeController.eyePosition;

            if (contactPerson.linkToAnotherCharacter)
            {
                contactPerson.nextCharacter.characterEyeController.HaveTalk = true;
                contactPerson.nextCharacter.characterEyeController.target = Player.Instance.CharacterEyeController.eyePosition;
            }
        }

        public static void ReturnEyesToDefault(ContactPersonInteraction contactPerson)
        {
            // Does nothing unless the contact person is currently talking. The player's HaveTalk
            // is cleared, but the player's target is left as it is.
            if (contactPerson.characterEyeController.HaveTalk)
            {
                contactPerson.characterEyeController.HaveTalk = false;
                Player.Instance.CharacterEyeController.HaveTalk = false;

                contactPerson.characterEyeController.target = null;

                if (contactPerson.linkToAnotherCharacter)
                {
                    contactPerson.nextCharacter.characterEyeController.HaveTalk = false;
                    contactPerson.nextCharacter.characterEyeController.target = null;
                }
            }
        }
    }
}
