/*
 * A screwdriver pickup that appears 6.5 seconds after it starts updating; clicking it hides it and
 * sets ScrewIsTaken, which Screw checks before reacting.
 */
using UnityEngine;

namespace Season2.MiniGames.CoolerChannel.Script
{
    public class ScrewButton : MonoBehaviour
    {
        [SerializeField] private Collider2D collider2D;
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private AudioClip takeScrewClip;
        [SerializeField] private AudioClip showScrewClip;
        [SerializeField] private AudioSource audioSource;

        public bool ScrewIsTaken { get; private set; }

        private bool take;
        private float timer = 0;

        void OnMouseDown()
        {
            gameObject.SetActive(false);
            ScrewIsTaken = true;
            audioSource.clip = takeScrewClip;
            audioSource.Play();
        }

        private void Update()
        {
            timer += Time.deltaTime;
            // take makes ShowButton run once; enabling the collider there lets OnMouseDown receive
            // clicks, and the sprite turns white.
            if (take == false && timer >= 6.5f)
            {
                ShowButton();
                take = true;
            }
        }

        void ShowButton()
        {
            collider2D.enabled = true;
            spriteRenderer.color = Color.white;
            audioSource.clip = showScrewClip;
            audioSource.Play();
        }
    }
}
