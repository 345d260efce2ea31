/*
 * Gives this popup's option data to the shared OptionPopupManager. Through the
 * Season2IOnClickAction callback, it plays a sound and hides the action box once the guarding
 * mission is done. OnEnable copies only the question text into the manager's current data, while
 * OnDisable swaps in a fresh empty OptionPopupData.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace ZalvaFen.Hud
{
   public class Season2PopupHandler : MonoBehaviour, Season2IOnClickAction
   {
      [SerializeField] private OptionPopupData optionPopupData;
      [Space(16)]
      [SerializeField] private AudioData popUpAudioData;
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
         OptionPopupManager.Instance.optionPopupData.questionText = optionPopupData.questionText;
      }

      public void SetActionBehaviour(Season2ActionManager actionManager)
      {
         // The data reference is handed over before the mission check, so the manager holds these
         // options even when the method returns early.
         OptionPopupManager.Instance.optionPopupData = optionPopupData;
         
         if (!actionManager.MyMissions.s2Mission[(int)actionManager.s2MissionNameToUnlock]
            .infoForMission.missionIsDone)return;
         
         SoundManagerData.Instance.PlayCharacterBg(popUpAudioData, delayTimeForAudioPlay);
         actionManager.actionBox.gameObject.SetActive(false);
      }
   }
}
