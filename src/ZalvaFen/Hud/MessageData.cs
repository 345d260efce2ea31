/*
 * An asset used as a message bus. Senders invoke messageAction or messageActionResponse to show
 * the popup. The popup reports yes, no or confirm presses back through the matching callbacks,
 * along with the message type.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Hud
{
    [CreateAssetMenu(fileName = "MessageData", menuName = "Data/MessageData")]
    public class MessageData : ScriptableObject
    {
        public delegate void Message(bool isConfirmMessage, string messageText, MessageType type);

        public Message messageAction;

        public UnityAction<bool, string, UnityAction, UnityAction> messageActionResponse;
        public UnityAction<MessageType> yesAction;
        public UnityAction<MessageType> noAction;
        public UnityAction<MessageType> confirmAction;
    }
}
