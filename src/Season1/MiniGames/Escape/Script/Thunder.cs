/*
 * Repeats a lightning effect forever. Each cycle waits a delay picked at random from playTime,
 * fires the animator's enable trigger, plays the thunder sound 0.3 s later and starts the cycle
 * again.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.Escape.Script
{
    public class Thunder : MonoBehaviour
    {
        [SerializeField] private Animator thunderAnimator;
        [SerializeField] private float[] playTime;
        [SerializeField] private AudioSource thunderSource;
        private void Start()
        {
            StartCoroutine(PlayLightEffect());
        }
        
        private IEnumerator PlayLightEffect()
        {
            // The integer Random.Range excludes its upper bound, so any entry of playTime can be
            // picked; the array must not be empty.
            var index  = Random.Range(0, playTime.Length);
            yield return Yielding.Get(playTime[index]);
            thunderAnimator.SetTrigger(Enable);
            yield return Yielding.Get(0.3f);
            thunderSource.Play();
            // Each cycle starts a new coroutine instead of looping, so the chain runs until this
            // object is deactivated or destroyed.
            StartCoroutine(PlayLightEffect());
        }
        private static readonly int Enable = Animator.StringToHash("enable");
    }
}
