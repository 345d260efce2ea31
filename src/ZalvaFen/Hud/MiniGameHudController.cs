using UnityEngine.Events;

namespace ZalvaFen.Hud
{
    /// <summary>
    /// Check and hint buttons of a mini-game's HUD; the mini-game hears them and sets checkNow when
    /// its answer is right.
    /// </summary>
    public class MiniGameHudController : MonoBehaviourSingleton<MiniGameHudController>
    {
        public bool checkNow;
        public UnityAction checkEvent;
        public UnityAction hint;

        public void CheckButton()
        {
            checkEvent?.Invoke();
        }

        public void HintButton()
        {
            hint?.Invoke();
        }
    }
}
