/*
 * Runs the boost meter. A charging coroutine fills the image; when the meter is full, the boost
 * becomes usable and the button's scale pulse starts. ActiveBoost spends the boost: it tells
 * Controller_Player to speed up while a draining coroutine empties the meter. At empty it tells
 * the player to slow down and restarts charging, and the two coroutines hand over through the
 * useBoost and boostCharged flags.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Season1.MiniGames.Obnezo2Runner.Scripts.Other.Animation;
using ZalvaFen.Managers;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player
{
    public class Controller_Boost : MonoBehaviour
    {
        [SerializeField] private Image boostImage;
        [SerializeField] private AnimScaleUpDown animScaleUpDown;

        [Range(0.0001f, 0.002f)] [SerializeField]
        private float boostChargeRate = 0.01f;

        [Range(0.0001f, 0.002f)] [SerializeField]
        private float boostDeChargeRate = 0.02f;
        private Color tempColor;
        private bool BoostAvailable { get; set; }

        private bool useBoost;
        private bool boostCharged;
        private const float Delay = 0.01f;

        private void Start()
        {
            tempColor = boostImage.color;
            StartCoroutine(ChargeBoost());
        }

        /// <summary>
        /// Invoked when the boost button is pressed
        /// </summary>
        public void ActiveBoost()
        {
            if (!BoostAvailable)
                return;
        
            BoostAvailable = false;
            // Must be reset before the drain starts. The previous drain left useBoost true, and
            // the loop would otherwise exit at once.
            useBoost = false;
            StartCoroutine(UseBoost());
            animScaleUpDown.CancelScaleChange();
            Controller_Player.instance.ActiveBoost();
        }


        private IEnumerator UseBoost()
        {
            while (!useBoost)
            {
                // With boostDeChargeRate at 0.02, a full meter empties in 50 steps, with one Delay
                // wait per step.
                boostImage.fillAmount -= boostDeChargeRate;
                if (boostImage.fillAmount <= 0)
                {
                    boostImage.fillAmount = 0;
                    useBoost = true;
                    boostCharged = false;
                    StartCoroutine(ChargeBoost());
                    Controller_Player.instance.DeActiveBoost();
                }

                yield return Yielding.Get(Delay);
            }
        }

        private IEnumerator ChargeBoost()
        {
            while (!boostCharged)
            {
                boostImage.fillAmount += boostChargeRate;
                // Half transparent while charging, opaque once full. With boostChargeRate at 0.01,
                // a full charge takes 100 steps of two Delay waits each.
                tempColor.a = 0.5f;
                if (boostImage.fillAmount >= 1)
                {
                    tempColor.a = 1f;
                    BoostAvailable = true;
                    boostCharged = true;
                    animScaleUpDown.AutoStart = true;
                }

                boostImage.color = tempColor;
            
                yield return Yielding.Get(Delay);
                yield return Yielding.Get(Delay);
            }
        }
    }
}
