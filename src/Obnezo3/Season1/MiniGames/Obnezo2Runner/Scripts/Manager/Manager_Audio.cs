/*
 * Owns the runner's background track. Awake applies the Inspector pitch and may start playback,
 * Start stops SoundManagerData's music so the two tracks do not overlap, and other scripts call
 * the public methods to change the pitch or to start and stop the track.
 */
using ZalvaFen.Managers;
using UnityEngine;
 
namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class Manager_Audio : MonoBehaviour
    {
        public static Manager_Audio Instance;

        public bool PlayBackgoundMusicOnStart;
        public bool Mute;

        public AudioSource BgMusicAudioSource;
        [Range(0.5f, 1.5f)] public float BgMusicPitch;


        void Awake()
        {
            Instance = this;

            BgMusicAudioSource.pitch = BgMusicPitch;
            if (PlayBackgoundMusicOnStart)
                BackgroundMusicPlay();
        }

        void Start()
        {
            SoundManagerData.Instance.StopMusic();
        }

        public void BackgroundMusicSpeedup()
        {
            BgMusicAudioSource.pitch = 1.2f;
        }

        public void BackgroundMusicSpeedReset()
        {
            // Returns the pitch to a fixed 0.9, not to BgMusicPitch.
            BgMusicAudioSource.pitch = 0.9f;
        }

        public void BackgroundMusicPlay()
        {
            BgMusicAudioSource.Play();
        }

        public void BackgroundMusicStop()
        {
            BgMusicAudioSource.Stop();
        }
    }
}
