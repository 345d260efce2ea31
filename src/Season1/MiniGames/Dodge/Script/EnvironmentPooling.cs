/*
 * Shows only the environment pieces near the character: each frame, every piece within
 * distanceThreshold is turned on and the rest are turned off.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class EnvironmentPooling : MonoBehaviour
    {
        [SerializeField] private float distanceThreshold = 1f;
        [SerializeField] private GameObject[] environments;
        [SerializeField] private Transform character;


        private void Update()
        {
            foreach (var environment in environments)
            {
                // Compares squared lengths to avoid a square root. With a threshold of 10, a piece
                // 12 units away gives 144 > 100 and is hidden. Distance is measured in full 3D.
                if ((character.position - environment.transform.position).sqrMagnitude >
                    distanceThreshold * distanceThreshold)
                {
                    environment.SetActive(false);
                }
                else
                {
                    environment.SetActive(true);
                }
            }
        }
    }
}
