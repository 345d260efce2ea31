/*
 * Sets the global time scale when an object tagged Player enters this trigger: a start-point
 * marker makes the game run three times faster, and any other marker restores normal speed.
 */
using UnityEngine;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class ChangeTime : MonoBehaviour
    {
        public bool isStartPoint;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player"))
            {
                if (isStartPoint)
                {
                    Time.timeScale = 3;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }
    }
}
