/*
 * Exposes a settable StartGame flag for the dodge minigame.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public interface IDodge
    {
        bool StartGame { get; set; }

    }
}
