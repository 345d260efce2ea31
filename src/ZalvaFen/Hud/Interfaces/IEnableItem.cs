/*
 * An item that switches itself on or off for a given game status.
 */
using ZalvaFen.Managers;

namespace ZalvaFen.Hud.Interfaces
{
    public interface IEnableItem
    {
        void SetItemActive(GameStatus status);
    }
}
