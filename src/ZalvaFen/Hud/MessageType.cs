/*
 * Names seven kinds of HUD message, from a new season to logging in.
 */
namespace ZalvaFen.Hud
{
    public enum MessageType
    {
        NewSeason,
        NewMiniGame,
        IAP,
        InGamePurchaseMessage,
        ExitGame,
        Register,
        LogIn
    }
}
