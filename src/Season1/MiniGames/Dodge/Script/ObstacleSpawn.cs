/*
 * Each frame, turns on any obstacle the character has come within distance of along x.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class ObstacleSpawn : MonoBehaviour
    {
        [SerializeField] private ChunkManager chunkManager;
        [SerializeField] private ObstacleController[] obstacleControllers;
        [SerializeField] private float distance;
        private int pointsLength;

        private void Update()
        {
            Spawn();
        }

        private void Spawn()
        {
            for (int i = obstacleControllers.Length-1; i >= 0; i--)
            {
                // The character moves toward smaller x, so an obstacle ahead has a positive gap.
                // For example, distance 20, character x −100 and obstacle x −115 give 15 < 20,
                // which activates it. Obstacles already passed give a negative gap and also pass
                // the test.
                if (chunkManager.character.transform.position.x - obstacleControllers[i].transform.position.x <distance)
                {
                    obstacleControllers[i].ActiveObstacle();
                }
            }
        }
    }
}
