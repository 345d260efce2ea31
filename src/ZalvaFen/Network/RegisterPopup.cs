/*
 * Popup for the account screen: it shows the sign-in boards while the player is not registered and
 * an info panel otherwise. Awake loads the scene, user-info and message assets from Resources,
 * OnEnable picks the panel each time the popup opens, and Start wires the buttons and subscribes
 * to the message asset's confirm and message actions. Exit and close play the button sound, report
 * the last menu and animate back to the main menu. A confirmed register or login does the same
 * through the game status and records the player as registered.
 */
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalsaZa.Network.Script.Authentication;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Network
{
    public class RegisterPopup : MonoBehaviour
    {
        [SerializeField] private Button exitButton;
        [SerializeField] private Button backButton;
        [SerializeField] private Button confirmInfoButton;
        private ChangeSceneData _changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        [SerializeField] private AudioData buttonFx;

        private MessageData _messageData;
        private const string MessageDataPath = "Manager/MessageData";

        [SerializeField] private GameCenterController gameCenterController;

        [SerializeField] private Text nameText;
        [SerializeField] private Text userNameText;
        [SerializeField] private Text ageText;
        [SerializeField] private GameObject userInfoPanel;
        [SerializeField] private GameObject emailBoard;
        [SerializeField] private GameObject passwordBoard;
        private UserInformationEvent _informationEvent;
        private const string InfoPath = "UserInfo/UserInformationData";

        private int _currentAge;
        private bool _newInfoSent;
        private string _newMessage;
        private bool _registerDone;
        private bool _loginDone;
        private GameCenterController.UserData _info;

        private void Awake()
        {
            _changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
            _informationEvent = Resources.Load<UserInformationEvent>(InfoPath);
            _messageData = Resources.Load<MessageData>(MessageDataPath);
        }

        private void OnEnable()
        {
            // The stored status is read on every enable, so after a confirmed registration the
            // info panel appears the next time the popup opens.
            if (!PlayerPrefsManager.GetRegisterStatus())
            {
                userInfoPanel.SetActive(false);
                emailBoard.SetActive(true);
            }
            else
            {
                userInfoPanel.SetActive(true);
                emailBoard.SetActive(false);
                ShowPanelInformation();
            }
        }

        private void Start()
        {
            exitButton.onClick.AddListener(ExitMenu);
            backButton.onClick.AddListener(GoBack);
            confirmInfoButton.onClick.AddListener(CloseInfoMenu);
            // Subscriptions on the shared message asset; ConfirmButton then runs for every confirm
            // raised through it.
            _messageData.confirmAction += ConfirmButton;
            _messageData.messageAction += GetText;
        }

        private void ExitMenu()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            _changeSceneData.lastMenuStatus.Invoke(true);
            // Finds the ButtonAnimationControl state machine behaviour on the button's Animator
            // and asks it to animate toward the main menu.
            exitButton.GetComponent<Animator>().GetBehaviour<ButtonAnimationControl>()
                .GetAnimationStatus(true, GameStatus.MainMenu);
        }

        /// <summary>
        /// Steps back from the password board to the email board.
        /// </summary>
        private void GoBack()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            emailBoard.SetActive(true);
            passwordBoard.SetActive(false);
        }

        private void CloseInfoMenu()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            _changeSceneData.lastMenuStatus.Invoke(true);
            confirmInfoButton.GetComponent<Animator>().GetBehaviour<ButtonAnimationControl>()
                .GetAnimationStatus(true, GameStatus.MainMenu);
        }

        /// <summary>
        /// Acts only when the message type matches and the controller reports that step finished;
        /// any other type, or an unfinished step, does nothing.
        /// </summary>
        private void ConfirmButton(MessageType type)
        {
            switch (type)
            {
                case MessageType.Register when gameCenterController.RegisterDone:
                    SoundManagerData.Instance.PlayFx(buttonFx, 0);
                    _changeSceneData.lastMenuStatus.Invoke(true);
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.MainMenu, 0);
                    PlayerPrefsManager.SetRegisterStatus(true);
                    break;
                case MessageType.LogIn when gameCenterController.LoginDone:
                    SoundManagerData.Instance.PlayFx(buttonFx, 0);
                    _changeSceneData.lastMenuStatus.Invoke(true);
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.MainMenu, 0);
                    PlayerPrefsManager.SetRegisterStatus(true);
                    break;
            }
        }

        /// <summary>
        /// Keeps only the latest message text; the flag and the type are ignored.
        /// </summary>
        private void GetText(bool isTrue, string message, MessageType messageType)
        {
            _newMessage = message;
        }
        
        private void ShowPanelInformation()
        {
            nameText.text = PlayerPrefsManager.GetName();
            // Parses the authentication data stored as JSON under this PlayerPrefs key to get the
            // user name.
            _info = JsonUtility.FromJson<GameCenterController.UserData>
                (PlayerPrefs.GetString("UserData_Authentication"));
            userNameText.text = _info.UserName;
            _currentAge = PlayerPrefsManager.GetAge();
            // Shows ages above 15 as "+15", below 5 as "-5" and any other age as the number; for
            // example 20 gives "+15", 3 gives "-5" and 9 gives "9".
            ageText.text = _currentAge > 15 ? "+15" : (_currentAge < 5 ? "-5" : _currentAge.ToString());
        }
    }
}
