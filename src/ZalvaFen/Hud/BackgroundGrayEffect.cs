/*
 * Shows a grayscale canvas while the game is paused by listening to game status broadcasts from
 * Start until OnDestroy and toggling the canvas on each one.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class BackgroundGrayEffect : MonoBehaviour
    {
        [SerializeField] private Canvas grayScaleCanvas;

        private void Start()
        {
            GameStatusData.Instance.responseGameStatus += Effect;
        }

        private void OnDestroy()
        {
            GameStatusData.Instance.responseGameStatus -= Effect;
        }

        private void Effect(GameStatus status, float time)
        {
            // Any status other than PausePopup hides the canvas; the delay argument is ignored.
            grayScaleCanvas.gameObject.SetActive(status == GameStatus.PausePopup);
        }

        public void GaryEffect()
        {
            grayScaleCanvas.gameObject.SetActive(true);
        }
    }
}
