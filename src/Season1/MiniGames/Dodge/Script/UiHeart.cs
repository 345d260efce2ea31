/*
 * Sets the Lost flag on a heart's animator; HealthBar calls it on the heart being lost.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class UiHeart : MonoBehaviour
    {
        public Animator animator;
        private static readonly int Lost = Animator.StringToHash("Lost");
    
        public void PlayAnimation(bool status)
        {
            animator.SetBool(Lost, status);
        }
    }
}
