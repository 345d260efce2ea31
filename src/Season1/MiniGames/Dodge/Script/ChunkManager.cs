/*
 * Holds obstacle objects, a character reference and a distance threshold, and has an empty
 * per-frame update.
 */
using UnityEngine;
namespace Season1.MiniGames.Dodge.Script
{
    public class ChunkManager : MonoBehaviour
    {
        public GameObject[] obstacles;
        public GameObject character;
        public float distanceThreshold = 10f;

        private void Update()
        {
             
        }
    }
}
