/*
 * Hides the tutorial canvas and starts the bicycle game's countdown when the tutorial on the same
 * object signals its next action.
 */
using Season1.MiniGames.Bicycle.Script;
using UnityEngine;

namespace ZalvaFen.Tutorials
{
    public class BicycleTutorial : MonoBehaviour
    {
        private ITutorial tutorial;
        [SerializeField] public GameObject canvas; 

        // Start is called before the first frame update
        void Start()
        {
            tutorial = GetComponent<ITutorial>();
            // Needs an ITutorial on this GameObject; the subscription happens once here.
            tutorial.NextAction += StartCounting;
        }
        public void StartCounting()
        {
            canvas.SetActive(false);
            BicycleLevelManager.Instance.CountAfterTutorial();
        }
    }
}
