/*
 * Editor-created asset that wraps one audio clip so it can be passed to sound calls.
 */
using UnityEngine;

namespace ZalvaFen.Managers
{
    [CreateAssetMenu(fileName = "AudioData", menuName = "Data/Manager/AudioData")]
    public class AudioData : ScriptableObject
    {
        public AudioClip audioClip;
    }
}
