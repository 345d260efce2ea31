/*
 * Makes a trigger object deal one hit and then vanish. hitStatus picks whether it damages the
 * Player tag or the Enemy tag. It calls that target's Hit and then deactivates itself, so one
 * activation lands at most one hit.
 */
using UnityEngine;
using Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Other.Collider
{
    public class Controller_Collision : MonoBehaviour
    {
        public enum Status
        {
            Player,
            Enemy
        }

        [SerializeField] private Status hitStatus;


        private void OnTriggerEnter2D(Collider2D other)
        {
            switch (hitStatus)
            {
                case Status.Player:
                    if (other.transform.CompareTag("Player"))
                    {
                        // A Player-tagged collider must carry Controller_Player_Health, or
                        // GetComponent returns null and the call throws.
                        other.transform.GetComponent<Controller_Player_Health>().Hit();
                        gameObject.SetActive(false);
                    }

                    break;
                case Status.Enemy:
                    if (other.transform.CompareTag("Enemy"))
                    {
                        other.transform.GetComponent<Controller_Health>().Hit();
                        gameObject.SetActive(false);
                    }

                    break;
            }
        }
    }
}
