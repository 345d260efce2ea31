/*
 * Handles season two click actions. The first one plays the configured effect and saves whether it
 * was a door. Every later click returns early, since isClicked stays set.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Sound
{
    public class Season2ActionFxHandler : MonoBehaviour , Season2IOnClickAction
    {
        [SerializeField] private AudioData audioData;
        [SerializeField] private bool isDoor;
        private bool isClicked;
        public void SetActionBehaviour(Season2ActionManager actionManager)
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
