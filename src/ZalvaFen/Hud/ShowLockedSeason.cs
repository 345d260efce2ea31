/*
 * Scrolls the content to the right once when the end-of-season-one flag is set, after waiting on
 * Yielding.Get(1f). It runs again on each enable while the flag stays set.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
   public class ShowLockedSeason : MonoBehaviour
   {
      public ContentInteraction contentInteraction;

      private void OnEnable()
      {
         if (PlayerPrefsManager.GetEndOfSeasonOneNotification())
         {
            StartCoroutine(GoRight());
         }
      }

      private IEnumerator GoRight()
      {
         yield return Yielding.Get(1f);
         contentInteraction.RightButton();
      }
   }
}
