/*
 * The same click-action contract, taking the season-two action manager instead.
 */
namespace ZalvaFen.ActionZone
{
    public interface Season2IOnClickAction
    {
        void SetActionBehaviour(Season2ActionManager actionManager);
    }
}
