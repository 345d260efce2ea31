// Part of the plain stand-in of the Unity engine: UnityEngine.Playables, a director that plays a timeline asset for its duration (nothing is animated).
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }

    public class PlayableAsset : ScriptableObject
    {
        // Seconds; 0 means the timeline runs until the host stops it.
        public virtual double duration { get; set; }
    }

    public class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public bool playOnAwake { get; set; } = true;
        [field: NonSerialized] public PlayState state { get; private set; }
        [field: NonSerialized] public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;

        // A director with no asset has nothing to play.
        public void Play()
        {
            if (playableAsset == null) return;
            if (state != PlayState.Playing) time = 0d;
            state = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Stop()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            time = 0d;
            stopped?.Invoke(this);
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();

        // The timeline runs in game time and stops at its end.
        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (duration > 0d && time >= duration) Stop();
        }
    }
}
