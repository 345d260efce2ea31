/*
 * Starts a music track when the object starts and stops the music when it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Sound
{
    public class PlayMusic : MonoBehaviour
    {
        [SerializeField] private AudioData musicData;
        [SerializeField]private float delayTime;
        [SerializeField]private bool hasLoop;

        IEnumerator Start()
        {
            // Waiting one frame lets the other objects in the scene finish Start before the music
            // request.
            yield return null;
            SoundManagerData.Instance.PlayMusic(musicData,delayTime,hasLoop);
        }

        private void OnDisable()
        {
            SoundManagerData.Instance.StopMusic();
        }
    }
}
