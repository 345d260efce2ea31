/*
 * Exposes a walking, running or idle state, with an event on each change.
 */
using System;

namespace ZalvaFen.Character.Interfaces
{
    public interface IMovementHandler
    {
        event Action OnMoveStateChange;
        bool IsWalking { get; }
        bool IsRunning { get; }
        bool InIdle { get; }
    }
}
