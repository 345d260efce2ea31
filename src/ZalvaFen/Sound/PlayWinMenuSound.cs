/*
 * Plays the configured music each time the object is enabled and stops the music whenever it is
 * disabled, so showing the menu again restarts the track.
 */
using UnityEngine;
using ZalvaFen.Managers;

namespace ZalvaFen.Sound
{
    public class PlayWinMenuSound : MonoBehaviour
    {
        [SerializeField] private AudioData musicData;
        [SerializeField]private float delayTime;
        [SerializeField]private bool hasLoop;

        private void OnEnable()
        {
            SoundManagerData.Instance.PlayMusic(musicData,delayTime,hasLoop);
        }

        private void OnDisable()
        {
            SoundManagerData.Instance.StopMusic();
        }
    }
}
