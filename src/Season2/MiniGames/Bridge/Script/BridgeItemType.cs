/*
 * Bridge material kinds. None is 0, so default values mean none.
 */
using UnityEngine;

namespace Season2.MiniGames.Bridge.Script
{
    public enum BridgeItemType
    {
        None = 0,
        Wood = 1,
        Iron = 2,
        Screw = 3,
    }
}
