/*
 * Logs a message whenever a 2D collider enters this object's trigger.
 */
using UnityEngine;
namespace Season1.MiniGames.Dodge.Script
{
    public class DodgeHitResponse : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log("Hit");
        }
    }
}
