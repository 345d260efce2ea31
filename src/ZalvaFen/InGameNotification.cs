/*
 * Shows an in-game message once a chosen mission is done and reacts to the player's answer. On
 * enable it registers static yes, no and confirm handlers on the shared MessageData asset. After a
 * delay it checks the mission's done flag and raises the message action with the configured text,
 * type and confirm mode.
 */
using System.Collections;
using System.ComponentModel;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen
{
    public class InGameNotification : MonoBehaviour
    {
        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";
        
        private MissionAndItems.Missions missions;
        private const string MissionPath = "Mission/MissionItems";
        
        [SerializeField]private MissionAndItems.Missions.MissionName missionName;
        [SerializeField] private MessageType messageType;
        [Multiline, ToolboxItem("Notification"),SerializeField]
        private string notification;
        [SerializeField] private bool isConfirmMessage;
        
        private void Awake()
        {
            missions = Resources.Load<MissionAndItems.Missions>(MissionPath);
            messageData = Resources.Load<MessageData>(MessageDataPath);
        }
        private void OnEnable()
        {
            // Removing before adding keeps one registration per handler. Because the handlers are
            // static, this holds across every instance and every re-enable.
            messageData.yesAction -= YesChoice;
            messageData.yesAction += YesChoice;
            messageData.noAction -= NoChoice;
            messageData.noAction += NoChoice;
            messageData.confirmAction -= Confirm;
            messageData.confirmAction += Confirm;
            StartCoroutine(MissionAction());
        }

        private IEnumerator MissionAction()
        {
            yield return Yielding.Get(1f);
            // The mission array is indexed by the enum's integer value, so the enum order must
            // match the order in the mission asset.
            if (missions.mission[(int)missionName].infoForMission.missionIsDone)
            {
                Message();
            }
        }

        private void Message()
        {
            // With no listener on messageAction, nothing is shown.
            messageData.messageAction?.Invoke(isConfirmMessage,notification,messageType);
        }

        private static void YesChoice(MessageType message)
        {
            if (message == MessageType.IAP)
            {
                // Only an IAP message reacts to yes, by switching the game to InAppPurchase.
                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InAppPurchase);
            }
        }
        
        private static void NoChoice(MessageType message)
        {
           
        }
        private static void Confirm(MessageType message)
        {
            if (message == MessageType.NewMiniGame)
            {
                // Confirming a NewMiniGame message saves the new-mini-game alarm.
                PlayerPrefsManager.SetNewMiniGameAlarm(true);
            }
        }
    }    
}
