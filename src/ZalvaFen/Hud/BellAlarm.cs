/*
 * Drives a mini-game bell: a notification badge mirrors the saved new-mini-game flag whenever it
 * is enabled, and once armed by BellCanRing, the bell sound plays on the first frame that flag is
 * true.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class BellAlarm : MonoBehaviour
    {
        [SerializeField] private GameObject notification;
        [SerializeField] private AudioData bellAudioData;
        /// <summary>
        /// Set by BellCanRing and cleared after one ring, so each arming rings at most once; while
        /// the flag stays false it remains armed and is checked every frame.
        /// </summary>
        private bool bellCanRing;

        private void OnEnable()
        {
            notification.SetActive(PlayerPrefsManager.GetNewMiniGameAlarm());
        }

        public void OpenMiniGameMenu()
        {
            if (PlayerPrefsManager.GetNewMiniGameAlarm())
            {
                // Clears only the saved flag; the badge stays visible until the next OnEnable.
                PlayerPrefsManager.SetNewMiniGameAlarm(false);
            }
        }
    
        private void Update()
        {
            if (!bellCanRing)
            {
                return;
            }

            if (PlayerPrefsManager.GetNewMiniGameAlarm())
            {
                SoundManagerData.Instance.PlayFx(bellAudioData,0);
                bellCanRing = false;
            }
        
        }

        public void BellCanRing()
        {
            bellCanRing = true;
        }
    }
}
