/*
 * Stores user details reported through the UserInformationEvent asset. Age and name go straight to
 * PlayerPrefsManager, and a send request gathers them with the device identifier and purchase
 * flags into a UserInfo object. That object is saved as JSON under the PlayerPrefs key "Detail".
 * The asset is loaded in Awake so that Start can subscribe to it.
 */
using ZalvaFen.Network;
using Authentication = ZalsaZa.Network.Script.Authentication;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class UserInformationManager : MonoBehaviour
    {
        private UserInformationEvent userInformationEvent;
        private const string InfoPath = "UserInfo/UserInformationData";
        public RegisterPopup registerPopup;
        private string _name;
        private string deviceId;
        private int userAge;
        private bool isPaidForPart2;
        private bool isPaidForPart3;
        public Authentication.GameCenterController gameCenterController;

        private void Awake()
        {
            userInformationEvent = Resources.Load<UserInformationEvent>(InfoPath);
        }

        private void Start()
        {
            userInformationEvent.userAge += SetAge;
            userInformationEvent.userName += SetName;
            userInformationEvent.sendInformation += SendInformation;
        }

        private void GetInformationFromServer(Authentication.GameCenterController.UserData _data)
        {
        }

        private void SetAge(int age)
        {
            PlayerPrefsManager.SetAge(age);
        }

        private void SetName(string nameOfUser)
        {
            PlayerPrefsManager.SetName(nameOfUser);
        }

        private void SendInformation()
        {
           // The device identifier is read again on each send.
           deviceId = SystemInfo.deviceUniqueIdentifier;
           
            _name = PlayerPrefsManager.GetName();
            userAge = PlayerPrefsManager.GetAge();
            UserInfo user = new UserInfo(_name, userAge, isPaidForPart2, isPaidForPart3, deviceId);
            // JsonUtility writes UserInfo's public fields by name, and each send overwrites the
            // previous value.
            PlayerPrefs.SetString("Detail", JsonUtility.ToJson(user));
        }

        /// <summary>
        /// Marked Serializable so JsonUtility can write it.
        /// </summary>
        [System.Serializable]
        public class UserInfo
        {

            public string userName;
            public int userAge;
            public string deviceId;
            public bool buyPart2;
            public bool buyPart3;

            /// <summary>
            /// The argument order differs from the field order: the device id comes last.
            /// </summary>
            public UserInfo(string name, int age, bool part2Buying, bool part3Buying, string id)
            {
                userName = name;
                userAge = age;
                buyPart2 = part2Buying;
                buyPart3 = part3Buying;
                deviceId = id;
            }

        }

    }
}
