/*
 * Stand-in of the Spine runtime (outside library), namespace Spine: the animation state, its track
 * entries, the skeleton, its skin and bones. There is no skeleton data: every animation lasts
 * AnimationState.AnimationDuration seconds, any bone name is found (made on first look-up) and any
 * skin name is accepted. State is kept so that a reader sees what was set.
 */
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class AnimationState
    {
        public const float AnimationDuration = 1f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry {AnimationName = animationName, Loop = loop};
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
        }

        public void ClearTrack(int trackIndex)
        {
            tracks.Remove(trackIndex);
        }

        /// <summary>Advances every track; Complete is raised each time an animation reaches its end
        /// (once for a non-looping one, at the end of every loop for a looping one).</summary>
        public void Update(float delta)
        {
            foreach (var entry in tracks.Values.ToList())
            {
                var before = entry.TrackTime;
                entry.TrackTime += delta;
                var completed = entry.Loop
                    ? (int) (entry.TrackTime / AnimationDuration) > (int) (before / AnimationDuration)
                    : before < AnimationDuration && entry.TrackTime >= AnimationDuration;
                if (completed)
                {
                    Complete?.Invoke(entry);
                }
            }
        }
    }

    public class TrackEntry
    {
        public string AnimationName;
        public bool Loop;
        public float TrackTime;
    }

    public class Skeleton
    {
        private readonly List<Bone> bones = new List<Bone>();

        public Skin Skin { get; private set; }

        public Skeleton(string skinName)
        {
            if (!string.IsNullOrEmpty(skinName))
            {
                SetSkin(skinName);
            }
        }

        public Bone FindBone(string boneName)
        {
            var bone = bones.Find(b => b.Name == boneName);
            if (bone == null)
            {
                bones.Add(bone = new Bone(boneName));
            }

            return bone;
        }

        public void SetSkin(string skinName)
        {
            Skin = new Skin(skinName);
        }

        /// <summary>The stand-in has no slots, so there is no attachment to reset.</summary>
        public void SetSlotsToSetupPose()
        {
        }
    }

    public class Skin
    {
        public string Name { get; }

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class Bone
    {
        public string Name { get; }
        public float X;
        public float Y;

        public Bone(string name)
        {
            Name = name;
        }
    }
}
