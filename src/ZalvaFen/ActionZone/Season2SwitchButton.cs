/*
 * Singleton light switch. A click or TurnOnAutomatic shows the light or dark background according
 * to the serialized switchOn flag and turns off the hint. Only a click with switchOn set invokes
 * switchStatus(true). Until then, Update loops a hint particle: the timer counts down, the
 * particle shows while the timer is between 1 and 2 and hides below 0, and the timer resets to 10.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.ActionZone
{
    public class Season2SwitchButton : MonoBehaviourSingleton<Season2SwitchButton>, Season2IOnClickAction
    {
        [SerializeField] private bool switchOn;
        [SerializeField] private GameObject darkBackGround;
        [SerializeField] private GameObject lightBackGround;
        public UnityAction<bool> switchStatus;
        [SerializeField] private ParticleSystem hintParticle;
        /// <summary>
        /// Only the first cycle uses the serialized start value; later cycles restart at 10.
        /// </summary>
        [SerializeField] private float timer = 10f;
        private bool useHint = true;

        public void SetActionBehaviour(Season2ActionManager actionManager)
        {
            if (switchOn)
            {
                lightBackGround.SetActive(true);
                darkBackGround.SetActive(false);
                switchStatus?.Invoke(true);
            }
            else
            {
                lightBackGround.SetActive(false);
                darkBackGround.SetActive(true);
            }

            // Clearing useHint stops the countdown for good; nothing here sets it back.
            useHint = false;
            hintParticle.gameObject.SetActive(false);
        }

        public void TurnOnAutomatic()
        {
            if (switchOn)
            {
                lightBackGround.SetActive(true);
                darkBackGround.SetActive(false);
            }
            else
            {
                lightBackGround.SetActive(false);
                darkBackGround.SetActive(true);
            }

            useHint = false;
            hintParticle.gameObject.SetActive(false);
        }

        private void Update()
        {
            ShowSwitch();
        }

        private void ShowSwitch()
        {
            if (!useHint) return;
            timer -= Time.deltaTime;
            // Starting from 10, the particle appears after about 8 seconds, stays about one
            // second, and the cycle restarts after 10.
            if (timer < 2 && timer > 1)
            {
                hintParticle.gameObject.SetActive(true);
            }

            if (timer < 0) 
            {
                hintParticle.gameObject.SetActive(false);
                timer = 10;
            }
        }
    }
}
