/*
 * Passes the requested tutorial item to every listed Tutorial, so the matching one shows and the
 * rest hide.
 */
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Tutorials
{
   public class TutorialManager: MonoBehaviour
    {
        public Tutorial[] tutorials;
        public void ActiveTutorial(TutorialItems.MyItem nameOfTutorial)
        {
            for (int i = tutorials.Length - 1; i >= 0; i--)
            {
                tutorials[i].SetItemActive(nameOfTutorial);
            }
        }
    }

}
