/*
 * Makes lane and speed decisions for an AI racer on every physics step. It reads four neighbour
 * sensors (top, front, down, back) and the lane index from the IChangePosition component on the
 * same object. From these it either asks for a lane change or sets the boost flags on ISpeed.
 * Lanes 0 and 3 are edges with only one neighbouring lane to move into; lanes 1 and 2 can move
 * either way. Within each lane group the checks form an else-if chain, so only the first matching
 * rule acts per step. A set flag stays set until AiSpeedController's timer clears it or a rule
 * here resets it.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class AiTriggerReactionHandler : MonoBehaviour
    {
        [SerializeField] private BicycleLookAround topPoint;
        [SerializeField] private BicycleLookAround frontPoint;
        [SerializeField] private BicycleLookAround downPoint;
        [SerializeField] private BicycleLookAround backPoint;

        private IChangePosition changePosition;
        private ISpeed speed;

        private void Awake()
        {
            // Both components are looked up on this same GameObject, so it must carry an
            // IChangePosition and an ISpeed.
            changePosition = GetComponent<IChangePosition>();
            speed = GetComponent<ISpeed>();
        }

        private void FixedUpdate()
        {
            RacerReaction();
        }

        private void RacerReaction()
        {
            // Edge lane 0 can only go down. A blocked front with a free lower lane means changing
            // lane.
            if (changePosition.LineIndex == 0)
            {
                if (frontPoint.RacerIsExist && !downPoint.RacerIsExist)
                {
                    changePosition.GoDown();
                }
                else if (frontPoint.RacerIsExist && downPoint.RacerIsExist)
                {
                    // Boxed in ahead and below, so the racer slows and IsMoveAgain is cleared.
                    speed.IsBoostBack = true;
                    speed.IsMoveAgain = false;
                }
                else if (backPoint.RacerIsExist && downPoint.RacerIsExist)
                {
                    // Someone behind and below means a forward boost.
                    speed.IsBoostForward = true;
                }
                else if (backPoint.RacerIsExist && frontPoint.RacerIsExist && !downPoint.RacerIsExist)
                {
                    changePosition.GoDown();
                }
                else if (backPoint.RacerIsExist && frontPoint.RacerIsExist && downPoint.RacerIsExist)
                {
                    // Calls Move directly, which applies one more speed update and translation
                    // with the current deltaTime.
                    speed.Move();
                }
                else if (!frontPoint.RacerIsExist && speed.IsBoostBack)
                {
                    // The front has cleared during a slowdown, so the slowdown ends early and the
                    // racer rides normally.
                    speed.IsBoostBack = false;
                    speed.IsMoveAgain = true;
                }
            }

            // Mirror of lane 0 for the other edge, using the top sensor and GoUp.
            if (changePosition.LineIndex == 3)
            {
                if (frontPoint.RacerIsExist && !topPoint.RacerIsExist)
                {
                    changePosition.GoUp();
                }
                else if (frontPoint.RacerIsExist && topPoint.RacerIsExist)
                {
                    speed.IsBoostBack = true;
                    speed.IsMoveAgain = false;
                }
                else if (downPoint.RacerIsExist && topPoint.RacerIsExist)
                {
                    speed.IsBoostForward = true;
                }
                else if (downPoint.RacerIsExist && frontPoint.RacerIsExist && !topPoint.RacerIsExist)
                {
                    changePosition.GoUp();
                }
                else if (downPoint.RacerIsExist && frontPoint.RacerIsExist && topPoint.RacerIsExist)
                {
                    speed.Move();
                }
                else if (!frontPoint.RacerIsExist && speed.IsBoostBack)
                {
                    speed.IsBoostBack = false;
                    speed.IsMoveAgain = true;
                }
            }

            // Middle lanes move toward whichever side is free when the front is blocked.
            if (changePosition.LineIndex == 1 || changePosition.LineIndex == 2)
            {
                if (frontPoint.RacerIsExist && !downPoint.RacerIsExist && topPoint.RacerIsExist)
                {
                    changePosition.GoDown();
                }
                else if (frontPoint.RacerIsExist && downPoint.RacerIsExist && !topPoint.RacerIsExist)
                {
                    changePosition.GoUp();
                }
                else if (frontPoint.RacerIsExist && downPoint.RacerIsExist && topPoint.RacerIsExist)
                {
                    // Only IsBoostBack is set here. IsMoveAgain is left alone, but Move checks
                    // IsBoostBack first, so the slowdown still takes effect.
                    speed.IsBoostBack = true;
                }
                else if (backPoint.RacerIsExist)
                {
                    speed.IsBoostForward = true;
                }
                else if (!frontPoint.RacerIsExist && speed.IsBoostBack)
                {
                    speed.IsBoostBack = false;
                    speed.IsMoveAgain = true;
                }
            }
        }
    }
}
