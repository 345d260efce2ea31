/*
 * Stand-in of the studio's sign-in module (ZalsaZa, outside the game's own code). It answers as a
 * reachable sign-in service would, without any outside call: Register and LogIn accept any
 * non-empty user name, keep the signed-in user in PlayerPrefs "UserData_Authentication" (the JSON
 * of a UserData) and report the result through the game's message popup (MessageType.Register /
 * LogIn, confirmed by the player). SetDetail sends the player's details (PlayerPrefs "Detail"):
 * the service keeps them in SentDetails and the game's "information on server" status is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaFen.Hud;
using ZalvaFen.Managers;

namespace ZalsaZa.Network.Script.Authentication
{
    public class GameCenterController : MonoBehaviour
    {
        private const string UserDataKey = "UserData_Authentication";
        private const string DetailKey = "Detail";
        private const string MessageDataPath = "Manager/MessageData";

        public readonly List<string> SentDetails = new List<string>();

        public bool RegisterDone { get; private set; }
        public bool LoginDone { get; private set; }

        public void Register(string userName)
        {
            RegisterDone = SignIn(userName, MessageType.Register, "ثبت نام انجام شد!");
        }

        public void LogIn(string userName)
        {
            LoginDone = SignIn(userName, MessageType.LogIn, "ورود انجام شد!");
        }

        public void SetDetail()
        {
            SentDetails.Add(PlayerPrefs.GetString(DetailKey));
            PlayerPrefsManager.SetInformationOnServerStatus(true);
        }

        private static bool SignIn(string userName, MessageType messageType, string doneText)
        {
            var done = !string.IsNullOrEmpty(userName);
            if (done)
            {
                PlayerPrefs.SetString(UserDataKey, JsonUtility.ToJson(new UserData {UserName = userName}));
            }

            Resources.Load<MessageData>(MessageDataPath)?.messageAction?.Invoke(true,
                done ? doneText : "نام کاربری را وارد کنید!", messageType);
            return done;
        }

        [Serializable]
        public class UserData
        {
            public string UserName;
        }
    }
}
