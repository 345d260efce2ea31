/*
 * Watches the hidden key. It counts the SearchObjectItems colliders lying over it, and when exits
 * bring that count to zero it plays the key's glow. One second later it lets a tap on the key call
 * Win on the level manager.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.SearchObject.Script
{
    public class SearchObjectTarget : MonoBehaviour
    {
        [SerializeField] private int numberOfObjects;
        
        [SerializeField] private Animator glowingKey;

        private bool canTouch;

        [SerializeField] private SearchObjectLevelManager levelManager;

        private const float Delay = 1f;

        private void OnMouseDown()
        {
            if (!canTouch) return;
            levelManager.Win();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<SearchObjectItems>())
            {
                numberOfObjects++;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<SearchObjectItems>())
            {
                numberOfObjects -= 1;

                // Example: three items on top give 3, and after three exits the count is 0 and the
                // glow starts.
                if (numberOfObjects > 0) return;
                
                glowingKey.Play("GlowingKey");
            
                StartCoroutine(WaitForTakeKey());
            }
        }

        private IEnumerator WaitForTakeKey()
        {
            yield return Yielding.Get(Delay);
            canTouch = true;
        }
    }
}
