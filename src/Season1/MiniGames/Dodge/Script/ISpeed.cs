/*
 * Internal contract for objects whose speed is replaced by newSpeed.
 */
namespace Season1.MiniGames.Dodge.Script
{
    internal interface ISpeed
    {
        void ChangeSpeed(float newSpeed);
    }
}
