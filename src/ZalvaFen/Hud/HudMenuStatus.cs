/*
 * After a delay, pushes a game status to each IEnableItem found among this object's children. The
 * child list exists only from OnEnable to OnDisable, so the coroutine depends on the component
 * staying enabled until the wait ends.
 */
using System.Collections;
using ZalvaFen.Hud.Interfaces;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class HudMenuStatus : MonoBehaviour
    {
        private IEnableItem[] item;
        
        private void OnEnable()
        {
            item = GetComponentsInChildren<IEnableItem>();
        }
        private void OnDisable()
        {
            item = null;
        }
        

        public void SetMenusStatus(GameStatus status, float time)
        {
            StartCoroutine(ActiveTimer(status, time));
        }
        
        IEnumerator  ActiveTimer(GameStatus status, float time)
        {
            
            // The wait uses the object Yielding.Get returns for the given time.
            yield return Yielding.Get(time);

            
            // Walks the list from last to first.
            for (int i = item.Length - 1; i >= 0; i--)
            {
                item[i].SetItemActive(status);

            }
        }
    }

}
