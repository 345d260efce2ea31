/*
 * Plays the ColorFull state on this object's Animator when ChangeItemColor is called. The Animator
 * is fetched in Awake, so ChangeItemColor must not run before Awake.
 */
using UnityEngine;

namespace Season2.MiniGames.Bridge.Script
{
    public class ChangeColor : MonoBehaviour
    {
        private readonly static int ColorFull = Animator.StringToHash("ColorFull");

        private Animator changeColorAnimator;

        private void Awake()
        {
            changeColorAnimator = GetComponent<Animator>();
        }

        public void ChangeItemColor()
        {
            changeColorAnimator.Play(ColorFull);
        }
    }
}
