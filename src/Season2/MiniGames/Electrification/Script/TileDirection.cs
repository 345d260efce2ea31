/*
 * Directions are numbered clockwise from Up = 0, so (d + 2) % 4 is the opposite.
 */
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public enum TileDirection
    {
        Up=0,
        Right=1,
        Down=2,
        Left=3
    }
}
