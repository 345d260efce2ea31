/*
 * A page indicator: the current index and a callback given each newly shown index.
 */
using UnityEngine.Events;

namespace ZalvaFen.Hud.Interfaces
{
    public interface IDots
    {
        int IndexNow { get; set; }
        UnityAction<int> IndexAction { get; set; }
    }
}
