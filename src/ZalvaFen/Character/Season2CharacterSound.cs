/*
 * Plays a looked-up clip whenever the character's reported animation changes. Start routes the
 * audio source to the configured mixer group and subscribes ChangeSound to the status component on
 * the same GameObject. Each change stops the current sound first, so a name with no matching entry
 * leaves the source silent.
 */
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2CharacterSound : MonoBehaviour
    {
        private Season2ICharacterStatus characterStatus;

        
        [SerializeField]
        private AudioData[] audioDatas;
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private MixerGroups mixerGroup;

        
        private void Start()
        {
            audioSource.outputAudioMixerGroup = SoundManagerData.Instance.InitMixerToSource(mixerGroup);
            
            
            characterStatus = GetComponent<Season2ICharacterStatus>();

            characterStatus.OnAnimationChange += ChangeSound;
        }

        
        private void ChangeSound(string status)
        {
            audioSource.Stop();
            
            // Every matching entry is assigned and played in turn, walking backwards, so with
            // duplicate names the entry at the lowest index is the one left playing.
            for (int i = audioDatas.Length - 1; i >= 0; i--)
            {
                if (audioDatas[i].name == status)
                {
                    audioSource.clip = audioDatas[i].audioClip;
                    audioSource.Play();
                }
            }
        }
    }
}
