/*
 * Makes a character trail the player, turning to face them every fifth frame and moving only while
 * the horizontal gap is at least minimumDistance. While following, both movement speed and
 * animation time scale ease toward the walk, run or idle value picked from the player's touch
 * state. When close enough, it switches to the idle animation and idle time scale at once. Each
 * applied animation name is raised through OnAnimationChange, which sound and particle components
 * listen to.
 */
using System;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using Spine.Unity;
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2ContactPersonFollower : MonoBehaviour, Season2ICharacterStatus
    {
        /// <summary>
        /// Raised once per applied animation change, with the Spine animation name.
        /// </summary>
        public event Action<string> OnAnimationChange;
        
        
        private float currentSpeed = 1f;
        [SerializeField]
        private Season2Player playerToFollow;
        [SerializeField]
        private float minimumDistance;
        /// <summary>
        /// ChangeDirection runs only on frames whose frame count divides by this value.
        /// </summary>
        private int interval = 5;
        
        
        /// <summary>
        /// Latch used by SetAnimation: true once an animation has been applied, false while a
        /// different name is waiting to be applied.
        /// </summary>
        private bool changeAnimation;
        private string currentAnimation;
        
        
        [Header("Animation")]
        [SerializeField]
        private SkeletonAnimation characterSkeletonAnimation;
        [SerializeField]
        [SpineAnimation]
        private string animationOnIdle;
        [SerializeField]
        [SpineAnimation]
        private string animationOnWalk;
        [SerializeField]
        [SpineAnimation]
        private string animationOnRun;
        
        
        
        [Header("Animation Speed")]
        [SerializeField]
        private float idleTimeScale;
        [SerializeField]
        private float walkTimeScale;
        [SerializeField]
        private float runTimeScale;
        /// <summary>
        /// Starts at 0, so the first following frames play the animation slowly and then speed up
        /// toward the target.
        /// </summary>
        private float  currentTimeScale;
        
        
        
        /// <summary>
        /// Written by ChangeDirection; true when facing left.
        /// </summary>
        private bool leftDirection;

        
        
        [Header("Move Speed")]
        [SerializeField]
        private float idleSpeed;
        [SerializeField]
        private float walkSpeed;
        [SerializeField]
        private float runSpeed;
        
        
        private void Update()
        {
            if (Time.frameCount % interval == 0)
            {
                ChangeDirection();
            }
            FollowMainCharacter();
        }

        private void FollowMainCharacter()
        {
            if (ShouldFollow())
            {
                CharacterMovement();
                
                SetAnimationTimeScale();
                
                if (playerToFollow.SingleTouch)
                {
                    SetAnimation(animationOnWalk);
                }
                else if (playerToFollow.DoubleTouch)
                {
                    SetAnimation(animationOnRun);
                }
                else
                {
                    SetAnimation(animationOnIdle);
                }
            }
            else
            {
                SetAnimation(animationOnIdle);
                currentTimeScale = idleTimeScale;
                characterSkeletonAnimation.timeScale = currentTimeScale;
            }
        }
        
        private void CharacterMovement()
        {
            if (playerToFollow.SingleTouch)
            {
                // Speed moves by 5 units per second per second. Example: from 1 toward a walkSpeed
                // of 3 it takes 0.4 s.
                currentSpeed = Mathf.MoveTowards(currentSpeed, walkSpeed, Time.deltaTime * 5);
            }
            else if (playerToFollow.DoubleTouch)
            {
                currentSpeed = Mathf.MoveTowards(currentSpeed, runSpeed, Time.deltaTime * 5);
            }
            else
            {
                // Idle takes its speed at once without easing.
                currentSpeed = idleSpeed;
            }

            // Moves toward the player's full position, so y and z close in as well, even though
            // ShouldFollow only measures x.
            transform.position = Vector3.MoveTowards(transform.position, playerToFollow.transform.position,
                Time.deltaTime * currentSpeed);
        }
        
        private void SetAnimation(string animationName)
        {
            // A change of name takes two calls: the first only clears the latch, the next applies
            // it. Example: playing walk, then run is asked for on two frames: frame one clears the
            // latch, frame two sets run and raises the event. Asking again for the current name
            // does nothing.
            if (changeAnimation)
            {
                if (currentAnimation != animationName)
                    changeAnimation = false;
            }
            else
            {
                characterSkeletonAnimation.AnimationName = animationName;
                OnAnimationChange?.Invoke(animationName);
                changeAnimation = true;
                currentAnimation = animationName;
            }
        }

        private void SetAnimationTimeScale()
        {
            if (playerToFollow.SingleTouch)
            {
                currentTimeScale = 
                    Mathf.MoveTowards(currentTimeScale, walkTimeScale, Time.deltaTime * 5);
            }
            else if (playerToFollow.DoubleTouch)
            {
                currentTimeScale = 
                    Mathf.MoveTowards(currentTimeScale, runTimeScale, Time.deltaTime * 5);
            }
            else
            {
                currentTimeScale = 
                    Mathf.MoveTowards(currentTimeScale, idleTimeScale, Time.deltaTime * 5);
            }

            // The skeleton's timeScale is written every following frame, even after the target is
            // reached.
            characterSkeletonAnimation.timeScale = currentTimeScale;
        }

        
        private void ChangeDirection()
        {
            // Equal x leaves the facing unchanged. The scale is set to ±1 outright, so any other
            // scale on this transform is lost.
            if (playerToFollow.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
                leftDirection = false;
            }
            else if (playerToFollow.transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                leftDirection = true;
            }
        }

        private bool ShouldFollow()
        {
            
            // Only the horizontal gap is compared. A minimumDistance of 0 makes the character
            // always follow.
            return Mathf.Abs(playerToFollow.transform.position.x - transform.position.x) >= minimumDistance;
        }
    }
}
