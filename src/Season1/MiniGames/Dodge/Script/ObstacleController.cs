/*
 * Turns one obstacle on the first time it is asked and can turn it off again.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class ObstacleController : MonoBehaviour
    {
        [SerializeField] private GameObject obstacle;

        private bool isActive;

        public void ActiveObstacle()
        {
            // isActive is never cleared, so only the first call has an effect.
            if(isActive)
                return;
            obstacle.SetActive(true);
            isActive = true;
        }

        public void DeActiveObstacle()
        {
            obstacle.SetActive(false);
        }
    }
}
