/*
 * When the scene starts, sets the sound icon animator to the saved state: SoundOff when the status
 * is OFF, and SoundOn for any other value.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
   public class SoundAnimationHandler : MonoBehaviour
   {
      public Animator soundAnimator;
      
      private static readonly int On = Animator.StringToHash("SoundOn");
      private static readonly int Off = Animator.StringToHash("SoundOff");

      private void Start()
      {
         soundAnimator.Play(PlayerPrefsManager.GetSoundStatus() == IntStatus.OFF ? Off : On);
      }
   }
}
