/*
 * Opens the tablet popup when the tutorial on the same object signals its next action. It sets the
 * tablet interaction's status to TabletPopup before triggering its click.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Tutorials
{
    public class TabletTutorial : MonoBehaviour
    {
        private ITutorial tutorial;

        // Start is called before the first frame update
        private void Start()
        {
            tutorial = GetComponent<ITutorial>();
            tutorial.NextAction += TurnOnTablet;
        }

        private void TurnOnTablet()
        {
            GameManager.Instance.gameHud.tabletInteraction.CurrentGameStatus = GameStatus.TabletPopup;
            GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
        }
    }
}
