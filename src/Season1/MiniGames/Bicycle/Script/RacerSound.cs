/*
 * A racer's sound: when SoundAction runs, the racer's audio source loops the clip of its state
 * (waiting at the start, riding, fast riding or idle), and the dust particle shows while it rides
 * fast.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Bicycle.Script
{
    public class RacerSound : MonoBehaviour, IRacerSound
    {
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip waitClip;
        [SerializeField] private AudioClip riddingClip;
        [SerializeField] private AudioClip fastRiddingClip;
        [SerializeField] private AudioClip idleClip;
        [SerializeField] private ParticleSystem particle;

        public bool Ridding { get; set; }
        public bool FastRidding { get; set; }
        public bool Idle { get; set; }
        public bool Wait { get; set; }
        public bool ShowParticle { get; set; }
        public UnityAction SoundAction { get; set; }

        private void Awake()
        {
            SoundAction = SetRacerSound;
        }

        public void SetRacerSound()
        {
            ShowParticle = FastRidding && !Wait;
            particle.gameObject.SetActive(ShowParticle);

            audioSource.clip = Wait ? waitClip : FastRidding ? fastRiddingClip : Ridding ? riddingClip : idleClip;
            audioSource.loop = true;
            audioSource.Play();
        }
    }
}
