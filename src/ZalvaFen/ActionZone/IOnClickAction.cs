/*
 * Contract for click actions set up by the season-one action manager.
 */
namespace ZalvaFen.ActionZone
{
    public interface IOnClickAction
    {
        void SetActionBehaviour(ActionManager actionManager);
    }
}
