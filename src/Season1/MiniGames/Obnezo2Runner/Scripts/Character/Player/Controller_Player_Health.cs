/*
 * Tracks the hero's health. Each Hit removes 35 and pushes the new value to the HUD, and at zero
 * or below it stops gameplay and plays the lose animation. ShowKillUI then freezes the body and
 * asks for the lose popup.
 */
using ZalvaFen.Managers;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using UnityEngine;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player
{
    public class Controller_Player_Health : MonoBehaviour
    {
        private static Controller_Player_Health instance; 
        [Range(0, 100)]
        [SerializeField]
        private int health = 100;

        private void Awake()
        {
            instance = this;
        }

        private void HealthCheck()
        {
            Manager_HUD.Instance.Healthbar_Update(health);

            if (health <= 0)
            {
                Kill();
            }
        }
        private void Kill()
        {
            // Clearing Playing halts Controller_Player's movement and distance updates and pauses
            // Controller_Player_Gun's charging.
            Manager_Gameplay.Instance.Playing = false;
            GetComponent<Animator>().Play("MahdiarLose");
        }
        
        /// <summary>
        /// Show Lose ui when Obnezo Lost 
        /// </summary>
        public void ShowKillUI()
        {
            transform.GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Rigidbody2D>().gravityScale = 0;
            transform.GetComponent<Rigidbody2D>().Sleep();
            GameStatusData.Instance.responseGameStatus(GameStatus.LoosPopup, 0f);
        }

        public void Hit()
        {
            // From 100, the hits go to 65, then 30, then -5, so the third hit kills. The HUD
            // receives that negative value unchanged.
            health -= 35;

            HealthCheck();
        }
    }
}
