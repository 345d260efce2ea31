/*
 * A switch started by the action manager through SetActionBehaviour. It shows the light or dark
 * background by switchOn, stops the hint and reports true on switchStatus when switchOn is set.
 * Until then Update flashes a hint particle.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.ActionZone
{
    public class SwitchButton : MonoBehaviour, IOnClickAction
    {
        /// <summary>
        /// Holds the most recently awakened switch; a second SwitchButton replaces it.
        /// </summary>
        public static SwitchButton instance;

        [SerializeField]
        private bool switchOn;

        [SerializeField]
        private GameObject darkBackGround;

        [SerializeField]
        private GameObject lightBackGround;

        public UnityAction<bool> switchStatus;

        [SerializeField]
        private ParticleSystem hintParticle;

        [SerializeField]
        private float timer = 10f;

        private bool useHint = true;

        void Awake()
        {
            instance = this;
        }

        public void SetActionBehaviour(ActionManager actionManager)
        {
            TurnOnAutomatic();
            if (switchOn)
                switchStatus?.Invoke(true);
        }

        public void TurnOnAutomatic()
        {
            lightBackGround.SetActive(switchOn);
            darkBackGround.SetActive(!switchOn);
            useHint = false;
            hintParticle.gameObject.SetActive(false);
        }

        void Update()
        {
            if (!useHint)
                return;

            timer -= Time.deltaTime;
            // Example: starting from timer 10, the particle turns on once 8 to 9 seconds have
            // passed. It turns off when timer drops below 0, and timer then resets to 10. Only the
            // first cycle uses the inspector value.
            if (timer < 2 && timer > 1)
                hintParticle.gameObject.SetActive(true);

            if (timer < 0)
            {
                hintParticle.gameObject.SetActive(false);
                timer = 10;
            }
        }
    }
}
