/*
 * Colours start at 1, so the default value 0 matches no member.
 */
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public enum ColorLight
    {
        Red = 1,
        Green = 2,
        Blue = 3,
    }
}
