/*
 * Shows a modal message in one of two modes and hides its canvas after any button press. In typed
 * mode, reached through MessageData.messageAction, the yes, no and confirm buttons broadcast the
 * stored MessageType through MessageData's shared callbacks. In response mode, reached through
 * messageActionResponse, the caller passes its own submit and cancel delegates, and the separate
 * "Action" buttons call these directly. Each mode hides the other mode's buttons, and the
 * confirmMessage flag chooses between a single confirm button and a yes/no pair.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class MessagePopup : MonoBehaviour
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private Button yesButton;
        [SerializeField] private Button yesButtonAction;
        [SerializeField] private Button noButton;
        [SerializeField] private Button noButtonAction;
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button closeButtonAction;
        [SerializeField] private Button confirmButtonAction;
        [SerializeField] private Text messageText;
        [SerializeField] private Animator animator;
        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";

        /// <summary>
        /// These hold the delegates from the latest response-mode call. Each call replaces both, so
        /// if the popup is shown twice before an answer, only the second caller's actions run.
        /// </summary>
        private UnityAction responseToSubmitAction;
        private UnityAction responseToCancelAction;
        /// <summary>
        /// Set only by GetMessage, so response-mode calls leave the last typed message's value in
        /// place.
        /// </summary>
        private MessageType messageType;

        private void Awake()
        {
            messageData = Resources.Load<MessageData>(MessageDataPath);
            yesButton.onClick.AddListener(Yes);
            noButton.onClick.AddListener(No);
            confirmButton.onClick.AddListener(Confirm);
            
            yesButtonAction.onClick.AddListener(YesAction);
            noButtonAction.onClick.AddListener(NoAction);
            // Closing the popup counts as cancel, so the close button runs the caller's cancel
            // action.
            closeButtonAction.onClick.AddListener(NoAction);
            confirmButtonAction.onClick.AddListener(ConfirmAction);
            
            // Subscribing in Awake keeps the popup listening while its canvas is inactive. The
            // MessageData asset must be present at MessageDataPath under a Resources folder.
            messageData.messageAction += GetMessage;
            messageData.messageActionResponse += MessageActionResponse;
        }

        private void OnDestroy()
        {
            messageData.messageAction -= GetMessage;
            messageData.messageActionResponse -= MessageActionResponse;
        }

        private void GetMessage(bool confirmMessage, string text, MessageType message)
        {
            messageType = message;
            canvas.gameObject.SetActive(true);
            // Hides the response-mode buttons so that only typed-mode buttons can be pressed.
            yesButtonAction.gameObject.SetActive(false);
            noButtonAction.gameObject.SetActive(false);
            confirmButtonAction.gameObject.SetActive(false);
            
            // True shows a single confirm button; false shows the yes/no pair.
            if (confirmMessage)
            {
                messageText.text = text;
                yesButton.gameObject.SetActive(false);
                noButton.gameObject.SetActive(false);
                confirmButton.gameObject.SetActive(true);
            }
            else
            {
                messageText.text = text;
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
                confirmButton.gameObject.SetActive(false);
                
            }
        }

        /// <summary>
        /// cancelAction defaults to null; when it is null, the no and close buttons only hide the
        /// canvas.
        /// </summary>
        private void MessageActionResponse(bool confirmMessage, string text, UnityAction submitAction,
            UnityAction cancelAction = null)
        {
            canvas.gameObject.SetActive(true);
            // Hides the typed-mode buttons so that presses cannot fire the shared MessageData
            // callbacks.
            yesButton.gameObject.SetActive(false);
            noButton.gameObject.SetActive(false);
            confirmButton.gameObject.SetActive(false);

            if (confirmMessage)
            {
                messageText.text = text;
                yesButtonAction.gameObject.SetActive(false);
                noButtonAction.gameObject.SetActive(false);
                confirmButtonAction.gameObject.SetActive(true);
                
                responseToSubmitAction = null;
                responseToSubmitAction = submitAction;
                
                responseToCancelAction = null;
                responseToCancelAction = cancelAction;
            }
            else
            {
                messageText.text = text;
                yesButtonAction.gameObject.SetActive(true);
                noButtonAction.gameObject.SetActive(true);
                confirmButtonAction.gameObject.SetActive(false);
                
                responseToSubmitAction = null;
                responseToSubmitAction = submitAction;
                
                responseToCancelAction = null;
                responseToCancelAction = cancelAction;
            }
        }

        private void Yes()
        {
            // The null-conditional call skips the broadcast when no listener is subscribed, and
            // the canvas hides either way.
            messageData.yesAction?.Invoke(messageType);
            
            canvas.gameObject.SetActive(false);
        }
        
        private void No()
        {
            messageData.noAction?.Invoke(messageType);
            canvas.gameObject.SetActive(false);
        }
        
        private void Confirm()
        {
            messageData.confirmAction?.Invoke(messageType);
            canvas.gameObject.SetActive(false);
        }

        #region Actions

        private void YesAction()
        {
            responseToSubmitAction?.Invoke();
            canvas.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Called by both noButtonAction and closeButtonAction.
        /// </summary>
        private void NoAction()
        {
            responseToCancelAction?.Invoke();
            canvas.gameObject.SetActive(false);
        }
        
        private void ConfirmAction()
        {
            // In confirm mode, the confirm button runs the submit action, the same as YesAction.
            responseToSubmitAction?.Invoke();
            canvas.gameObject.SetActive(false);
        }

        #endregion
    }
}
