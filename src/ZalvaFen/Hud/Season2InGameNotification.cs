/*
 * Shows a Season 2 notification once the mission picked in the inspector is complete, and reacts
 * to the player's answer. Awake loads the MessageData and Season2Missions assets from Resources.
 * OnEnable attaches the static answer handlers to MessageData and starts a coroutine. After
 * waiting, the coroutine checks the mission and raises messageAction with the inspector's confirm
 * flag, text and message type. Whoever shows the message later calls yesAction, noAction or
 * confirmAction with that type, and only the purchase and new-mini-game types lead to any action.
 */
using System.ComponentModel;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZalvaFen.Hud
{
   public class Season2InGameNotification : MonoBehaviour
   {
      [SerializeField] private string messageDataPath = "Manager/MessageData";
      [SerializeField] private string missionPath = "Mission/S2MissionItems";

      private MessageData messageData;
      private Season2Missions missions;
      
      /// <summary>
      /// The enum's integer value indexes s2Mission, so the enum order must match the array order
      /// in the mission asset.
      /// </summary>
      [SerializeField] private Season2Missions.S2MissionName s2MissionName;
      [SerializeField] private MessageType messageType;
      
      [ToolboxItem("Notification")]
      [Multiline, SerializeField] private string notification;
      [SerializeField] private bool isConfirmMessage;

      private void Awake()
      {
         missions = Resources.Load<Season2Missions>(missionPath);
         
         messageData = Resources.Load<MessageData>(messageDataPath);
      }

      private void OnEnable()
      {
        // Removing before adding keeps a single subscription per handler. Because the handlers are
        // static, all instances share that one subscription instead of stacking one per enable.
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

         if (missions.s2Mission[(int)s2MissionName].infoForMission.missionIsDone)
         {
            // The null-conditional call does nothing when no listener is attached to
            // messageAction.
            messageData.messageAction?.Invoke(isConfirmMessage, notification, messageType);
         }
      }

      private static void YesChoice(MessageType message)
      {
         if (message == MessageType.InGamePurchaseMessage)
         {
            GameStatusData.Instance.responseGameStatus.Invoke(global::ZalvaFen.Managers.GameStatus.InAppPurchase, 0f);
         }
      }

      private static void NoChoice(MessageType message){}

      private static void Confirm(MessageType message)
      {
         if (message == MessageType.NewMiniGame)
         {
            PlayerPrefsManager.SetNewMiniGameAlarm(true);
         }
      }
   }
}
