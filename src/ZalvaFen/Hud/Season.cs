/*
 * One entry in a season selection menu. Start subscribes static yes/no handlers to the shared
 * MessageData and, if the saved season equals index, swaps to the unlocked button. LockAnimation
 * shows a "coming soon" message for a locked season; for an unlocked one it plays the unlock
 * animation, saves the season and swaps buttons. Answering yes to a NewSeason message requests the
 * InAppPurchase status. StartSeason2 loads the season only after the season-one ending pref is
 * set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.Managers;
using ZalvaFen.Scene;

namespace ZalvaFen.Hud
{
    public class Season : MonoBehaviour
    {
        public int index;
        public Image image;
        public Sprite onSprite;
        public Sprite offSprite;
        public GameObject checkPointBoard;
        private static readonly int Lock = Animator.StringToHash("Lock");
        private static readonly int Unlock = Animator.StringToHash("Unlocked");
        private static readonly int Hand = Animator.StringToHash("Hand");
        public Animator lockAnimator;
        [SerializeField] private AudioData lockAudioData;
        public bool isLocked;
        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";
        public bool loadDataFromServer;
        public string scenePath;
        public string sceneAssetBundleName;
        public string clipPath;
        public string clipAssetBundleName;
        public uint version;

        [SerializeField] private Button lockedButton;
        [SerializeField] private Button unlockedButton;
        
        [SerializeField] private SeasonMenu seasonMenu;

        [SerializeField] private AudioData buttonFx;

        private void Start()
        {
            messageData = Resources.Load<MessageData>(MessageDataPath);
            // The handlers are static methods, so their delegates compare equal across Season
            // objects. Removing before adding keeps each handler subscribed once, however many
            // entries run Start.
            messageData.yesAction -= YesChoice;
            messageData.yesAction += YesChoice;
            messageData.noAction -= NoChoice;
            messageData.noAction += NoChoice;
            EnableUnlockedButton();
        }

        private void EnableUnlockedButton()
        {
            // This also returns when lockedButton is unassigned, because Unity's null test covers
            // missing references. In that case the buttons stay as they were set up in the scene.
            if (PlayerPrefsManager.GetSeason() != index ||!lockedButton)
                return;
            lockedButton.enabled = false;
            unlockedButton.enabled = true;
        }

        public void LockAnimation()
        {
            // isLocked picks the coroutine: true plays the lock trigger and then shows a message,
            // false unlocks the entry.
            StartCoroutine(isLocked ? ShowMessage() : SetUnlocked());
        }

        private IEnumerator ShowMessage()
        {
            lockAnimator.SetTrigger(Lock);
            SoundManagerData.Instance.PlayFx(lockAudioData, 0f);
            
            yield return Yielding.Get(0.5f);

            // The null-conditional call means nothing is shown if no listener is attached to
            // messageAction.
            messageData.messageAction?.Invoke(true, " این قسمت در حال تولیده و بزودی منتشر می شه!", MessageType.NewSeason);

        }

        private IEnumerator SetUnlocked()
        {
            lockAnimator.SetTrigger(Unlock);
            SoundManagerData.Instance.PlayFx(lockAudioData, 0f);

            yield return Yielding.Get(1f);
            
            image.sprite = onSprite;
            // The saved season index is what EnableUnlockedButton compares against on the next
            // Start.
            PlayerPrefsManager.SetSeason(index);
            lockedButton.enabled = false;
            unlockedButton.enabled = true;
        }

        private static void YesChoice(MessageType message)
        {
            switch (message)
            {
                //yes
                case MessageType.NewSeason:
                    
                    // The InAppPurchase status request is sent with a 0 delay.
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InAppPurchase, 0f);
                    
                    break;
            }
        }

        private static void NoChoice(MessageType message)
        {
        }

        public void StartSeason2()
        {
            if (PlayerPrefsManager.GetEndOfSeasonOneNotification())
            {
                GotoSeason();
                // StartCoroutine runs the loader up to its first yield before this event is
                // raised.
                GameStatusData.Instance.responseToSeason.Invoke(ZalvaFen.Scene.Season.Season2);
            }
            else
            {
                messageData.messageAction?.Invoke(true, "برای ورود به این قسمت باید مراحل قبل رو بازی کنی!", MessageType.NewSeason);
            }
        }

        public void StartSeason3()
        {
            
        }

        public void GotoSeason()
        {
            // The coroutine comes from seasonMenu but runs on this Season component, so disabling
            // this object stops the load.
            StartCoroutine(seasonMenu.LoadSeasonData(index,sceneAssetBundleName,clipAssetBundleName));
        }
    }
}
