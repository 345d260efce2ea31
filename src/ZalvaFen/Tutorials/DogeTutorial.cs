/*
 * Hides the tutorial canvas and starts the dodge game when StartGame is called.
 */
using Season1.MiniGames.Dodge.Script;
using UnityEngine;

namespace ZalvaFen.Tutorials
{
    public class DogeTutorial : MonoBehaviour
    {
        private DodgeLevelManager dodgeLevelManager; 
        [SerializeField] private GameObject canvas;
        private ITutorial tutorial;

        // Start is called before the first frame update
        private void Start()
        {
            tutorial = GetComponent<ITutorial>(); 
        }

        public void StartGame()
        {
            canvas.SetActive(false);
            // The search happens at call time, so the level manager only has to exist when the
            // game starts.
            dodgeLevelManager =FindObjectOfType<DodgeLevelManager>();
            dodgeLevelManager.StartGame();
        }
    }
}
