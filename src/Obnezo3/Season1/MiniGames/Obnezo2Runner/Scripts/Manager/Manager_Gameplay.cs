/*
 * Holds shared runner state. Awake can reset the time scale to 1, Game_Play sets the Playing flag
 * that Manager_Touch checks before reading input, and Update records the x gap to the enemy every
 * frame.
 */
using UnityEngine;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class Manager_Gameplay : MonoBehaviour
    {
        public static Manager_Gameplay Instance;
        public bool ResetTimescaleOnStart = true;
        public bool ShowTutorialOnStart;

        public bool Playing;

        public float DistanceBetweenPlayerAndEnemy;
        public Transform MahdiarTransform;
        public Transform EnemyTransform;


        void Awake()
        {
            Instance = this;

            if (ResetTimescaleOnStart)
            {
                Time.timeScale = 1;
            }
        }


        public void Game_Play()
        {
            Playing = true;
        }

        private void Update()
        {
            // Positive while Mahdiar is ahead: an x of 12 against the enemy's 4 gives 8.
            DistanceBetweenPlayerAndEnemy = MahdiarTransform.position.x - EnemyTransform.position.x;
        }
    }
}
