/*
 * Action-zone handler that feeds its serialized popup data into the shared OptionPopupManager.
 * OnEnable copies only the question text. SetActionBehaviour installs the whole data object and,
 * when the unlock mission is done, plays the popup audio and hides the action box. OnDisable swaps
 * in a fresh empty data object.
 */
using UnityEngine;
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;

namespace ZalvaFen.Hud
{
    public class PopupHandler : MonoBehaviour,IOnClickAction
    {
        [SerializeField] private OptionPopupData optionPopupData;
        [SerializeField, Space(16f)] private AudioData popUpAudioData;
        [SerializeField] private float delayTimeForAudioPlay;
        

        private void OnEnable()
        {
            SetPopData();
        }

        private void OnDisable()
        {
            OptionPopupManager.Instance.optionPopupData = new OptionPopupData();
        }

        private void SetPopData()
        {
            // This writes into whichever data object Instance holds at the time, which may be
            // another handler's object.
            OptionPopupManager.Instance.optionPopupData.questionText = optionPopupData.questionText;
        }

        public void SetActionBehaviour(ActionManager actionManager)
        {
            // The assignment shares this handler's object rather than copying it, and it happens
            // before the mission check, so the data is set even when the mission is not done yet.
            OptionPopupManager.Instance.optionPopupData = optionPopupData;
            if (!actionManager.MyMissions.mission[(int) actionManager.missionNameToUnlock].infoForMission.missionIsDone)
                return;
            SoundManagerData.Instance.PlayCharacterBg(popUpAudioData, delayTimeForAudioPlay);
            actionManager.actionBox.gameObject.SetActive(false);
        }

        
    }
}
