/*
 * Keeps a row of page dots in step with the selected index and exposes IndexAction, which
 * SeasonMenu subscribes to.
 */
using ZalvaFen.Hud.Interfaces;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Hud
{
   public class ShowDots : MonoBehaviour, IDots
   {
      [SerializeField] private GameObject dotsRoot;
      [SerializeField] private GameObject[] dots;
      private int indexNow;

      public int IndexNow
      {
         get => indexNow;
         set
         {
            indexNow = value;
            // Setting the index turns every dot off and then turns on only dots[value], so the
            // value must lie within the dots array. The setter does not raise IndexAction.
            EnableDots(); 
         }
      }

      public void EnableDots()
      {
         foreach (var dot in dots)
         {
            dot.SetActive(false);
         }

         dots[IndexNow].SetActive(true);
      }

      public void DotsActivation(bool status)
      {
         dotsRoot.SetActive(status);
      }

      public UnityAction<int> IndexAction { get; set; }
   }
}
