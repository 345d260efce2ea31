/*
 * Plays the scan animation on this object's Animator and tells the mini-game HUD to check the
 * player's answer now.
 */
using UnityEngine;
using ZalvaFen.Hud;

namespace MiniGames.Fingerprint.Script
{
    public class FpScannerCheck : MonoBehaviour
    {
        private Animator animator;

        private void Start()
        {
            animator = GetComponent<Animator>();
        }

        public void Scan()
        {
            animator.SetTrigger("Scan");
            MiniGameHudController.Instance.checkNow = true;
        }
    }
}
