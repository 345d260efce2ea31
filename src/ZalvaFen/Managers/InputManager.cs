/*
 * Routes the pause button and the Escape key to one handler that acts on the current game status.
 * Depending on that status it pauses play, resumes the state saved before pausing, backs out of
 * menus or asks to quit. Pausing from a play state stores that state in CurrentGameStatus and sets
 * effect volume to -80; resuming restores the state and sets volume 0. The yes and no actions of
 * the shared message asset are subscribed for the exit prompt and removed in OnDestroy, so a
 * destroyed instance is not called back.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.Hud;

namespace ZalvaFen.Managers
{
    public class InputManager : MonoBehaviour
    {
        [SerializeField] private Button pauseButton;

        public BackgroundGrayEffect grayEffect;

        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";

        private void Awake()
        {
            messageData = Resources.Load<MessageData>(MessageDataPath);
        }

        /// <summary>
        /// Subscribing here relies on Awake having already loaded messageData.
        /// </summary>
        void Start()
        {
            pauseButton.onClick.AddListener(MenusResponse);
            messageData.yesAction += QuitConfirm;
            messageData.noAction += StayAtGame;
        }

        private void OnDestroy()
        {
            messageData.yesAction -= QuitConfirm;
            messageData.noAction -= StayAtGame;
        }

        private void Update()
        {
            EscapeMenuResponse();
        }

        private void EscapeMenuResponse()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                MenusResponse();
            }
        }

        /// <summary>
        /// From InGame, MiniGame or NestedMiniGame this saves that status and switches to
        /// PausePopup. From PausePopup it returns to the saved status, and does nothing if the
        /// saved status is none of those three. The mini-game menu leads back to the main menu, the
        /// season and main menus re-send their own status, and None opens the exit prompt; any
        /// other status is ignored.
        /// </summary>
        private void MenusResponse()
        {
            switch (GameStatusData.Instance.StatusOfGame)
            {
                case GameStatus.InGame:
                    // Must be saved before switching, because the PausePopup case reads it to know
                    // where to return.
                    GameStatusData.Instance.CurrentGameStatus = GameStatus.InGame;
                    GameStatusData.Instance.responseGameStatus(GameStatus.PausePopup, 0);
                    SoundManagerData.Instance.FxVolume(-80);

                    break;

                case GameStatus.MiniGame:
                    GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
                    GameStatusData.Instance.responseGameStatus(GameStatus.PausePopup, 0);
                    SoundManagerData.Instance.FxVolume(-80);

                    break;
                case GameStatus.NestedMiniGame:
                    GameStatusData.Instance.CurrentGameStatus = GameStatus.NestedMiniGame;
                    GameStatusData.Instance.responseGameStatus(GameStatus.PausePopup, 0);
                    SoundManagerData.Instance.FxVolume(-80);
                    break;
                case GameStatus.PausePopup:
                    if (GameStatusData.Instance.CurrentGameStatus == GameStatus.InGame)
                    {
                        GameStatusData.Instance.responseGameStatus(GameStatus.InGame, 0);
                        SoundManagerData.Instance.FxVolume(0);
                    }
                    else if (GameStatusData.Instance.CurrentGameStatus == GameStatus.MiniGame)
                    {
                        GameStatusData.Instance.responseGameStatus(GameStatus.MiniGame, 0);
                        SoundManagerData.Instance.FxVolume(0);
                    }
                    else if (GameStatusData.Instance.CurrentGameStatus == GameStatus.NestedMiniGame)
                    {
                        GameStatusData.Instance.responseGameStatus(GameStatus.NestedMiniGame, 0);
                        SoundManagerData.Instance.FxVolume(0);
                    }

                    break;
                case GameStatus.MiniGameMenu:
                    GameStatusData.Instance.responseGameStatus(GameStatus.MainMenu, 0);
                    break;
                case GameStatus.AskQuestionPopup:
                    // While the question popup is open, Escape and the pause button trigger the
                    // tablet interaction instead of changing status here.
                    GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
                    break;
                case GameStatus.SeasonMenu:
                    GameStatusData.Instance.responseGameStatus(GameStatus.SeasonMenu, 0);
                    break;
                case GameStatus.MainMenu:
                    GameStatusData.Instance.responseGameStatus(GameStatus.MainMenu, 0);
                    break;
                case GameStatus.None:
                    // Tagged ExitGame so QuitConfirm and StayAtGame act only on replies to this
                    // prompt and ignore other messages.
                    messageData.messageAction?.Invoke(false, "می خوای از بازی بری؟", MessageType.ExitGame);
                    break;
            }
        }

        private void QuitConfirm(MessageType message)
        {
            if (message == MessageType.ExitGame)
            {
                Application.Quit();
            }
        }

        /// <summary>
        /// Declining to exit sends the game to the main menu.
        /// </summary>
        private void StayAtGame(MessageType message)
        {
            if (message == MessageType.ExitGame)
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.MainMenu, 0);
            }
        }

        /// <summary>
        /// Switches to PausePopup without saving CurrentGameStatus or changing effect volume, so
        /// resuming returns to whatever status was saved last.
        /// </summary>
        internal static void ShowPausePopup()
        {
            GameStatusData.Instance.responseGameStatus(GameStatus.PausePopup, 0);
        }
    }
}
