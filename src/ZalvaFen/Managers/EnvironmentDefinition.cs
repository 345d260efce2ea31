/*
 * Copies the horizontal extent of a 2D box collider into the LevelController on the same
 * GameObject as its left and right scene limits, before any Start runs.
 */
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class EnvironmentDefinition : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D environmentSides;

        private LevelController levelController;
        private Bounds bounds;

        private void Awake()
        {
            levelController = GetComponent<LevelController>();

            bounds = environmentSides.bounds;
            levelController.sceneLeftSide = bounds.min.x;
            levelController.sceneRightSide = bounds.max.x;
        }
    }
}
