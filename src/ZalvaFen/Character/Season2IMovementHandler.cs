/*
 * Season-two movement state: walking, running, idle, and whether the character repositions to act.
 */
using System;

namespace ZalvaFen.Managers
{
    public interface Season2IMovementHandler
    {
        event Action OnMoveStateChange;
        bool SingleTouch { get; }
        bool DoubleTouch { get; }
        bool InIdle { get; }
        bool ChangePositionToAct { get; }
    }
}
