/*
 * Season-two hidden key. It counts the Season2SearchObjectItems colliders over it, and once exits
 * bring the count to zero it glows. After a one-second delay, a tap calls Win on the season-two
 * manager singleton.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.SearchObject.Script
{
    public class Season2SearchObjectTarget : MonoBehaviour
    {
        [SerializeField] private int numberOfObjects;

        [SerializeField] private Animator glowingKey;

        private bool canTouch;

        private const float Delay = 1f;

        /// <summary>
        /// Taps are ignored until the key has been uncovered and the delay has passed.
        /// </summary>
        private void OnMouseDown()
        {
            if (!canTouch) return;
            Season2SearchObjectLevelManager.Instance.Win();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<Season2SearchObjectItems>())
            {
                numberOfObjects++;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<Season2SearchObjectItems>())
            {
                numberOfObjects -= 1;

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
