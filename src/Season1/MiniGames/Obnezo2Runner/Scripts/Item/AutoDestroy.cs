/*
 * Deactivates its object DestroyWait seconds after each enable. Unity stops the coroutine when the
 * object is deactivated, so every re-enable starts a fresh timer.
 */
using System.Collections;
using UnityEngine;
using ZalvaFen.Managers;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Item
{
    public class AutoDestroy : MonoBehaviour
    {
        [Range(-1, 30)] [SerializeField] private int DestroyWait = 10;

        private void OnEnable()
        {
            StartCoroutine(AutoDisable());
        }

        private IEnumerator AutoDisable()
        {
            yield return Yielding.Get(DestroyWait);
            gameObject.SetActive(false);
        }
    }
}
