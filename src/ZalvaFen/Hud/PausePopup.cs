/*
 * Sound toggle on the pause popup. The stored player-pref sound status is the source of truth, and
 * offImage is shown whenever that status is OFF. Start wires the button and syncs the image, and
 * ChangeSound flips the status and mutes or unmutes the sound manager.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.Managers;

namespace ZalvaFen.Hud
{
    public class PausePopup : MonoBehaviour
    {
        [SerializeField] private Button soundButton;
        [SerializeField] private Image offImage;

        private void Start()
        {
            soundButton.onClick.AddListener(ChangeSound);
            GetButtonAnimation();
        }

        private void GetButtonAnimation()
        {
            offImage.gameObject.SetActive(PlayerPrefsManager.GetSoundStatus() == IntStatus.OFF);
        }

        private void ChangeSound()
        {
            // The stored status is read on each click instead of a cached field. Any value other
            // than OFF leads to the OFF branch below, because the ON branch returns early.
            if (PlayerPrefsManager.GetSoundStatus() == IntStatus.OFF)
            {
                PlayerPrefsManager.SetSoundStatus(IntStatus.ON);
                SoundManagerData.Instance.UnMute();
                offImage.gameObject.SetActive(false);

                return;
            }
            PlayerPrefsManager.SetSoundStatus(IntStatus.OFF);
            SoundManagerData.Instance.Mute();
            offImage.gameObject.SetActive(true);
        }
    }
}
