/*
 * Deactivates, rather than destroys, any object that enters this 2D trigger. Objects tagged
 * Untagged are the exception and pass through untouched.
 */
using UnityEngine;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Other.Trigger
{
    public class Trigger_Destroy : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (!col.transform.CompareTag("Untagged"))
                col.gameObject.SetActive(false);
        }
    }
}
