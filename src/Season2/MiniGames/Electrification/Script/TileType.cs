/*
 * Puzzle tile kinds. Empty is 0 and is therefore the default.
 */
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public enum TileType
    {
        Empty=0,
        Line=1,
        Power=2,
        Light=3

    }
}
