/*
 * When a collider whose parent is tagged "Racer" enters this trigger, reports that racer's
 * racerIndex to BicycleLevelManager.EndGameStatus.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class BicycleEndLine : MonoBehaviour
    {
        private const string Racer = "Racer";
        private new Racer racer;
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            // The tag is checked on the parent, not on the collider's own object.
            if (!other.transform.parent.CompareTag(Racer)) 
                return;
            racer = other.transform.parent.GetComponent<Racer>();
            BicycleLevelManager.Instance.EndGameStatus(racer.racerIndex);
        }
    }
}
