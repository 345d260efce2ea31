/*
 * Turns a tool's particle emission on while its trigger overlaps an object carrying Mouth, and off
 * when it leaves.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class ParticleEffect : MonoBehaviour
    {
        public int toolIndex;
        public ParticleSystem particle;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<Mouth>() && particle != null)
            {
                // The emission module is a struct that writes through to the particle system, so
                // setting enabled on this copy takes effect.
                var toolEmission = particle.emission;
                toolEmission.enabled = true;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<Mouth>() && particle != null)
            {
                var toolEmission = particle.emission;
                toolEmission.enabled = false;
            }
        }
    }
}
