/*
 * In Awake, copies the world-space left and right x of a BoxCollider2D into the
 * Season2LevelController on the same object.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Managers {
	public class Season2EnvironmentDefinition : MonoBehaviour {
		[SerializeField]
		BoxCollider2D environmentSides;

		
		Season2LevelController levelController;
		Bounds bounds;

		void Awake () {
			levelController = GetComponent<Season2LevelController>();
			bounds = environmentSides.bounds;
			levelController.sceneLeftSide = bounds.min.x;
			levelController.sceneRightSide = bounds.max.x;
		}
	}
}
