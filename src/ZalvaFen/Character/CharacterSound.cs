/*
 * Plays the clip whose AudioData name matches each status string raised by the sibling
 * ICharacterStatus, through the mixer group chosen in the inspector.
 */
using UnityEngine;
using ZalvaFen.Managers;
using ZalvaFen.Character.Interfaces;
using ZalvaFen.Scene;

namespace ZalvaFen.Character
{
    public class CharacterSound : MonoBehaviour
    {
        ICharacterStatus characterStatus;

        [SerializeField]
        AudioData[] audioDatas;

        [SerializeField]
        AudioSource audioSource;

        [SerializeField]
        MixerGroups mixerGroup;

        void Start()
        {
            characterStatus = GetComponent<ICharacterStatus>();
            // The mixer group is resolved once through SoundManagerData before any status change
            // can play a clip.
            audioSource.outputAudioMixerGroup = SoundManagerData.Instance.InitMixerToSource(mixerGroup);
            characterStatus.OnStateChange += ChangeSound;
        }

        private void ChangeSound(string status)
        {
            // The search runs from the end, so with duplicate names the last entry wins. An
            // unmatched status leaves the source's current clip and playback untouched.
            for (int i = audioDatas.Length - 1; i >= 0; i--)
            {
                if (audioDatas[i].name == status)
                {
                    audioSource.clip = audioDatas[i].audioClip;
                    audioSource.Play();
                    break;
                }
            }
        }
    }
}
