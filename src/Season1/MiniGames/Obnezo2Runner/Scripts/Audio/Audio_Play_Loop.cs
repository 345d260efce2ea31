/*
 * Replays one clip on a fixed interval while the object is enabled. OnEnable assigns the clip and
 * starts a loop that plays it, unless Manager_Audio reports mute, and then yields
 * Yielding.Get(playDelay) before playing again.
 */
using System.Collections;
using ZalvaFen.Managers;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using UnityEngine;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Audio
{
    public class Audio_Play_Loop : MonoBehaviour
    {
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private int playDelay;
        [SerializeField] private AudioClip audioClips;
        private bool StartPlay { get; set; }

        private void OnEnable()
        {
            audioSource.clip = audioClips;
            StartPlay = true;
            StartCoroutine(PlaySound());
        }

        private IEnumerator PlaySound()
        {
            while (StartPlay)
            {
                Play();

               yield  return  Yielding.Get(playDelay);
            }

        }

        private void Play()
        {
            // Muting skips only this play. The loop keeps running, so sound resumes on the first
            // cycle after unmuting.
            if (Manager_Audio.Instance.Mute)
                return;

            audioSource.Play();
        }
    }
}
