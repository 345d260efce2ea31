/*
 * Runs the fingerprint puzzle. Pieces report into number as they enter or leave their aligned
 * range, and the puzzle counts as solved when that sum reaches zero. On the HUD check the scanner
 * always scans; if the puzzle is solved, the pieces turn green and lock to zero rotation through
 * CheckAndScan, and scene 0 loads after a one-second wait. The HUD hint event sends one hint to
 * the first piece that has not had one.
 */
using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiniGames.Fingerprint.Script
{
    public class FpLevelManager : MonoBehaviour
    {
        private bool gameIsDone;
        public bool CheckAndScan { get; private set; }
        private const float Delay = 1f;
        
        public int number;
        public FpRotateImage[] rotateImages;
        private FpScannerCheck scannerCheck;

        private void Awake()
        {
            MiniGameHudController.Instance.checkEvent += ScanForCheck;
            MiniGameHudController.Instance.hint += FingerPrintHint;
            scannerCheck = FindObjectOfType<FpScannerCheck>();
        }

        private void Start()
        {
            rotateImages = GetComponentsInChildren<FpRotateImage>();
        }

        /// <summary>
        /// Each piece adds -1 when it starts off-angle and +1 when it comes back within range, so a
        /// count that starts at zero returns to zero only when every piece is aligned.
        /// </summary>
        public void GetTrueRotate(int change)
        {
            number += change;
            gameIsDone = number == 0;
        }

        private void ScanForCheck()
        {
            scannerCheck.Scan();
            if (!gameIsDone) return;
            // The pieces read this every frame; once it is set, they stop taking drag input and
            // snap to zero.
            CheckAndScan = true;
            for (var i = 0; i < rotateImages.Length; i++)
            {
                rotateImages[i].ColorChanging();
            }
            StartCoroutine(LoadSceneTimer());
        }
        

        private IEnumerator LoadSceneTimer()
        {
            yield return Yielding.Get(Delay);
            SceneManager.LoadScene(0);
        }

        private void FingerPrintHint()
        {
            for (var i = 0; i < rotateImages.Length; i++)
            {
                var fpRotateImage = rotateImages[i];
                if (fpRotateImage.dontUseHint == false)
                {
                    fpRotateImage.UseHint();
                    break;
                }
            }
        }
    }
}
