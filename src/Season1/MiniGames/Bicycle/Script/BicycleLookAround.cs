/*
 * A racer's sensor (top, front, down or back). RacerIsExist is true while the collider of another
 * racer (a child of an object tagged "Racer") stays inside the sensor's trigger.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class BicycleLookAround : MonoBehaviour
    {
        private const string Racer = "Racer";
        private int racerCount;

        public bool RacerIsExist => racerCount > 0;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (IsOtherRacer(other))
                racerCount++;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (IsOtherRacer(other) && racerCount > 0)
                racerCount--;
        }

        private bool IsOtherRacer(Collider2D other)
        {
            var racer = other.transform.parent;
            return racer != null && racer != transform.parent && racer.CompareTag(Racer);
        }
    }
}
