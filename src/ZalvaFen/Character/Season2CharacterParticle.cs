/*
 * Plays a particle system while the character's reported animation is "run" (3.5 per second) or
 * "walk" (2 per second), and stops it for any other name.
 */
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2CharacterParticle : MonoBehaviour
    {
        private Season2ICharacterStatus characterStatus;
        public ParticleSystem particle;
        private ParticleSystem.EmissionModule emission;
        
        private void Start()
        {
            // The grandparent transform must exist and carry a Season2ICharacterStatus, otherwise
            // Start throws.
            characterStatus = transform.parent.parent.GetComponent<Season2ICharacterStatus>();
            characterStatus.OnAnimationChange += ShowParticle;
            // EmissionModule is a struct handle to the live particle system, so setting
            // rateOverTime on this copy still changes the emission.
            emission = particle.emission;
        }
        
        private void ShowParticle(string status)
        {
            switch (status)
            {
                case "run":
                    emission.rateOverTime = 3.5f;
                    particle.Play();
                    break;
                case "walk":
                    emission.rateOverTime = 2f;
                    particle.Play();
                    break;
                default:
                    particle.Stop();
                    break;
            }
        }
    }
}
