using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Sound
{   
    /// <summary>
    /// Audio Mixers are created in the image of the zone in the game (EX : MixerGroups.Cafe)
    /// Each mixer has two sub-mixer :
    /// 1- BgMusic ( plays at the beginning of the zone and continues until the end)
    /// 2- Fx (Audio plays specific actions, such as welcoming or... and stops)
    /// </summary>
    public class InitMixer : MonoBehaviour
    {
        [SerializeField] private AudioSource audioSource;        
        [SerializeField] private MixerGroups mixerGroup;
        private void Start()
        {
            audioSource.outputAudioMixerGroup = SoundManagerData.Instance.InitMixerToSource(mixerGroup);
        }
    }
}
