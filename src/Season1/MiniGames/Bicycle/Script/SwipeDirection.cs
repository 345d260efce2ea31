/*
 * Flags enum. None is 0, and Up | Down combines to 3.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    [System.Flags]
    public enum SwipeDirection
    {
        None = 0,
        Up = 1,
        Down = 2,
    }
}
