/*
 * Audio hub kept as a Resources asset and reached through the lazily loaded Instance. Init must
 * hand it the music, effect and dialog sources before any play call, and routes each source to its
 * mixer group. Music, effects and character sounds each play one clip at a time on their own
 * source, and global mute works through an exposed mixer parameter. InitMixerToSource lets other
 * audio sources look up a mixer group by kind.
 */
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Audio;

namespace ZalvaFen.Managers
{
    [CreateAssetMenu(fileName = "SoundManagerData",menuName = "Data/Manager/SoundManager")]
    public class SoundManagerData : ScriptableObject
    {
        private static SoundManagerData instance;
        private AudioSource bgSource;
        private AudioSource fxSource;
        private AudioSource dialogSource;
        
        [SerializeField] private AudioMixer audioMixer; 
        [SerializeField] private AudioMixerGroup musicMixerGroup; 
        [SerializeField] private AudioMixerGroup fxMixerGroup; 
        [SerializeField] private AudioMixerGroup dialogMixerGroup;
        [SerializeField] private AudioMixerGroup ambianceMixerGroup;
        [SerializeField] private AudioMixerGroup backgroundMixerGroup;
        [SerializeField] private AudioMixerGroup characterFxMixerGroup;
        [SerializeField] private AudioMixerGroup itemFxMixerGroup;
        [SerializeField] private AudioMixerGroup mainFxMixerGroup;

       public bool GameMute { get; private set; }
        
        private AudioData currentData;

        public static SoundManagerData Instance
        {
            get
            {
                // Loads the asset from Resources on first use; if none is found, an empty instance
                // with no mixer groups is created so callers still get an object.
                if (!instance)
                {
                    instance = Resources.Load<SoundManagerData>("Manager/SoundManagerData");
                }
                
                if (!instance)
                {
                    instance = CreateInstance<SoundManagerData>();
                }

                return instance;
            }
        }

        /// <summary>
        /// Forgets the current track so that, after the asset is disabled, the same music is not
        /// treated as already playing.
        /// </summary>
        private void OnDisable()
        {
            currentData = null;
        }
                

        public void Init(AudioSource music, AudioSource fx, AudioSource dialog)
        {
            bgSource = music;
            bgSource.outputAudioMixerGroup = musicMixerGroup;
            fxSource = fx;
            fxSource.outputAudioMixerGroup = fxMixerGroup;
            dialogSource = dialog;
            dialogSource.outputAudioMixerGroup = dialogMixerGroup;
        }

        public AudioMixerGroup InitMixerToSource(MixerGroups mixerGroups)
        {
            switch (mixerGroups)
            {
                case MixerGroups.Ambiance:
                    return ambianceMixerGroup;

                case MixerGroups.Background:
                    return backgroundMixerGroup;

                case MixerGroups.Dialog:
                    return dialogMixerGroup;
                
                case MixerGroups.Music:
                    return musicMixerGroup;
                
                case MixerGroups.CharacterFx:
                    return characterFxMixerGroup;

                case MixerGroups.ItemFx:
                    return itemFxMixerGroup;

                case MixerGroups.MainFx:
                    return mainFxMixerGroup;

                // Any kind not listed yields null.
                default:
                    return null;
            }
        }
        
        public void PlayMusic(AudioData musicData, float time, bool hasLoop)
        {
            // Requesting the same AudioData as the current track does nothing, so repeated
            // requests do not restart the music.
            if (currentData != musicData)
            {
                bgSource.clip = musicData.audioClip;
                bgSource.loop = hasLoop;
                bgSource.PlayDelayed(time);
                currentData = musicData;
            }
        }

        public void StopMusic()
        {
            // Cleared first so that the next PlayMusic with the stopped track plays it again.
            currentData = null;
            if (bgSource)
            {
                bgSource.Stop();
            }
        }
        
        
        public void PlayFx(AudioData audioData, float delay = 0f)
        {
            // There is one shared source, so a new effect replaces the clip and cuts off whatever
            // effect was playing.
            fxSource.clip = audioData.audioClip;
            fxSource.PlayDelayed(delay);
        }

        public void StopFx()
        {
            fxSource.Stop();
        }

        public void FxVolume(float value)
        {
            // Sets the exposed MainFx parameter on the effect group's mixer to the given value.
            fxMixerGroup.audioMixer.SetFloat("MainFx", value);
        }

        public float GetFxTime()
        {
            // Returns the length of the clip last assigned by PlayFx, whether or not it is still
            // playing.
            return fxSource.clip.length;
        }
        
        public void PlayCharacterBg(AudioData audioData, float delay = 0f)
        {
            // Plays on the dialog source; a new call replaces any earlier clip on it.
            dialogSource.clip = audioData.audioClip;
            dialogSource.PlayDelayed(delay);
        }
        public void StopCharacterBg()
        {
            dialogSource.Stop();
        }
        public float GetCharacterBgTime()
        {
            return dialogSource.clip.length;
        }

        public void Mute()
        {
            // Sets the exposed volume parameter to -80, and UnMute sets it to 0; GameMute records
            // which was applied last.
            audioMixer.SetFloat("volume",-80f);
            GameMute = true;
        }

        public void UnMute()
        {
            audioMixer.SetFloat("volume",0f);
            GameMute = false;
        }

    }
}
