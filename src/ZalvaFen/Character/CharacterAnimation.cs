/*
 * Switches a Spine skeleton between "idle", "walk" and "run" whenever the sibling IMovementHandler
 * raises OnMoveStateChange, but only while the game status is InGame.
 */
using UnityEngine;
using Spine.Unity;
using ZalvaFen.Managers;
using ZalvaFen.Character.Interfaces;

namespace ZalvaFen.Character
{
    public class CharacterAnimation : MonoBehaviour
    {
        [SerializeField]
        private SkeletonAnimation characterAnimation;

        private bool animationChanged;
        Interfaces.IMovementHandler movementHandler;

        private void Start()
        {
            movementHandler = GetComponent<Interfaces.IMovementHandler>();
            ChangeCharacterAnimation("idle");
            // Subscribe after forcing "idle" so the character starts idle before any move event
            // arrives.
            movementHandler.OnMoveStateChange += AnimationStatus;
        }

        private void AnimationStatus()
        {
            // Move-state events during cut scenes or other non-InGame states are dropped and the
            // current animation stays.
            if (GameStatusData.Instance.StatusOfGame != GameStatus.InGame)
                return;

            // Walking wins over running, and running over idle. If none of the flags is true, the
            // animation is left as it was.
            if (movementHandler.IsWalking)
            {
                ChangeCharacterAnimation("walk");
            }
            else if (movementHandler.IsRunning)
            {
                ChangeCharacterAnimation("run");
            }
            else if (movementHandler.InIdle)
            {
                ChangeCharacterAnimation("idle");
                // Time scale is reset to 1 only when returning to idle.
                SetAnimationSpeed(1f);
            }
        }

        private void ChangeCharacterAnimation(string animationName)
        {
            characterAnimation.AnimationName = animationName;
        }

        private void SetAnimationSpeed(float speed)
        {
            characterAnimation.timeScale = speed;
        }
    }
}
