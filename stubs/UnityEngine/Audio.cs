// Part of the plain stand-in of the Unity engine: AudioSource, AudioClip and UnityEngine.Audio mixers; nothing is heard, playing is a state that ends with the clip.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip is 0 long.
        public float length { get; set; }
    }

    public abstract class AudioBehaviour : Behaviour { }

    public class AudioSource : AudioBehaviour
    {
        [System.NonSerialized] float delay;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        [field: System.NonSerialized] public float time { get; set; }
        [field: System.NonSerialized] public bool isPlaying { get; private set; }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            this.delay = delay;
            time = 0f;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

        // Sound runs in real time: the clip ends after its length (unless it loops), after the delay of PlayDelayed.
        void Update()
        {
            if (!isPlaying) return;
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (delay > 0f) { delay -= Time.unscaledDeltaTime; return; }
            time += dt;
            float length = clip != null ? clip.length : 0f;
            if (time < length) return;
            if (!loop) Stop();
            else time = length > 0f ? Mathf.Repeat(time, length) : 0f;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        AudioMixer mixer;

        // A group always belongs to a mixer: its own one unless set.
        public AudioMixer audioMixer { get => mixer ??= new AudioMixer(); set => mixer = value; }
    }
}
