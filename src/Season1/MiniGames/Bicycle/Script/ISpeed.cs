/*
 * Declares a racer's speed contract: difficulty-based speed setup, movement, min, max and current
 * speeds, a settable boost and forward, back and move-again flags.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public interface ISpeed
    {
        void SpeedSetByDifficulty();
        void Move();
        float MinSpeed { get; }
        float MaxSpeed { get; }
        float BoostSpeed { get; set; }
        float ReduceSpeed { get; }
        float CurrentSpeed { get; }
        Transform Character { get; }
        bool IsBoostForward { get; set; }
        bool IsBoostBack { get; set; }
        bool IsMoveAgain { get; set; }
    }
}
