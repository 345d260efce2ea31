/*
 * Takes one point of health through the shared health handler each time a collider tagged
 * Obstacles enters this object's 3D trigger.
 */
using UnityEngine;
namespace Season1.MiniGames.Dodge.Script
{
    public class CharacterHit : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Obstacles"))
            {
                HealthHandler.Instance.healthAction.Invoke(-1);
            }
        }
    }
}
