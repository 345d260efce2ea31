/*
 * Switches the attached particle system's emission on while this trigger overlaps an object
 * carrying DeMouth, and off when it leaves. Objects without DeMouth, or a missing particle
 * reference, are ignored.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeEffect : MonoBehaviour
    {
        public int toolIndex;
        
        public ParticleSystem particle;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<DeMouth>() && particle != null)
            {
                // EmissionModule is a struct, but it refers back to the particle system, so
                // setting enabled on this local copy takes effect immediately.
                ParticleSystem.EmissionModule emission = particle.emission;
                emission.enabled = true;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<DeMouth>() && particle != null)
            {
                ParticleSystem.EmissionModule emission = particle.emission;
                emission.enabled = false;
            }
        }
    }
}
