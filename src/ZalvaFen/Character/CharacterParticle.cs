/*
 * Drives a dust-like particle system from the grandparent's ICharacterStatus: it emits faster for
 * "run" than for "walk" and stops on any other status.
 */
using UnityEngine;

namespace ZalvaFen.Character
{
    public class CharacterParticle : MonoBehaviour
    {
        Interfaces.ICharacterStatus characterStatus;

        public ParticleSystem particle;

        ParticleSystem.EmissionModule emission;

        // Use this for initialization
        void Start()
        {
            // The status source must sit two levels up, on the grandparent; no null check is made.
            characterStatus = transform.parent.parent.GetComponent<Interfaces.ICharacterStatus>();
            characterStatus.OnStateChange += ShowParticle;
            // EmissionModule is a handle onto the particle system, so setting rateOverTime on this
            // copy changes the system.
            emission = particle.emission;
        }

        private void ShowParticle(string status)
        {
            switch (status)
            {
                case "run":
                    // Running emits 3.5 particles per second and walking 2. Play is called again
                    // on every matching status change.
                    emission.rateOverTime = 3.5f;
                    particle.Play();
                    break;
                case "walk":
                    emission.rateOverTime = 2.0f;
                    particle.Play();
                    break;
                default:
                    particle.Stop();
                    break;
            }
        }
    }
}
