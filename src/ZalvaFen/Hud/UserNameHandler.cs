/*
 * Keeps the name input field in step with the userName delegate on the user-information asset.
 * Once the first information has been saved, it uses the saved name from prefs instead.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class UserNameHandler : MonoBehaviour
    {
        private UserInformationEvent userInformationEvent;
        private const string InfoPath = "UserInfo/UserInformationData";

        public InputField nameInputField;

        private void Awake()
        {
            userInformationEvent = Resources.Load<UserInformationEvent>(InfoPath);
        }


        private void Start()
        {
            if (!PlayerPrefsManager.GetFirstInformationStatus())
            {
                userInformationEvent.userName += ShowName;
            }
            else
            {
                ShowName(PlayerPrefsManager.GetName());
            }
        }

        private void OnDestroy()
        {
            userInformationEvent.userName -= ShowName;
        }

        /// <summary>
        /// Broadcasts the typed name and marks the first information as saved, so later Start calls
        /// read the name from prefs.
        /// </summary>
        public void SaveName()
        {
            userInformationEvent.userName(nameInputField.text);
            PlayerPrefsManager.SetFirstInformationStatus(true);
        }

        private void ShowName(string newName)
        {
            nameInputField.text = newName;
        }
    }
}
