/*
 * Plays the MoveCar state on its Animator when BridgeLevelManager starts it. CarReachedEnd hands
 * control back to BridgeLevelManager.LevelChangeStatus, which picks the next level or the win.
 */
using UnityEngine;

namespace Season2.MiniGames.Bridge.Script
{
    public class CarMoving : MonoBehaviour
    {
        private static readonly int Move = Animator.StringToHash("MoveCar");

        [SerializeField] private Animator animator;
        
        public void PlayCarAnimation()
        {
            animator.Play(Move);
        }

        public void CarReachedEnd()
        {
            BridgeLevelManager.instance.LevelChangeStatus();
        }
    }
}
