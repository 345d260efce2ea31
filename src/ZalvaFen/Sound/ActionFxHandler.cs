/*
 * Plays a sound effect on the first click action this component receives and saves whether that
 * action was a door. Later clicks are ignored because nothing here clears isClicked.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Sound
{
    public class ActionFxHandler : MonoBehaviour , IOnClickAction
    {
        [SerializeField] private AudioData audioData;
        [SerializeField] private bool isDoor;
        private bool isClicked;
        public void SetActionBehaviour(ActionManager actionManager)
        {
            if (isClicked)
            {
                return;
            }
            SoundManagerData.Instance.PlayFx(audioData);
            PlayerPrefsManager.SetNextSceneDoorSound(isDoor);
            isClicked = true;
        }
    }
}
