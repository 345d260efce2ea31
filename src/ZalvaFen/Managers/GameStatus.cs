/*
 * Every state the game can be in, from first intro and menus through play and mini-games to popups
 * and purchase.
 */
namespace ZalvaFen.Managers
{
    public enum GameStatus
    {
        None,
        FirstIntro,
        MainMenu,
        SeasonMenu,
        MiniGameMenu,
        InGame,
        InCutScene,
        MiniGame,
        NestedMiniGame,
        OptionPopupMode,
        TabletPopup,
        AskQuestionPopup,
        PausePopup,
        WinPopup,
        LoosPopup,
        InAppPurchase,
        NewStatus
    }
}
