/*
 * Stand-in of the Spine runtime for Unity (outside library), namespace Spine.Unity: the
 * SkeletonAnimation component and what the game calls on it. Nothing is drawn. Setting
 * AnimationName sets track 0 of the animation state (with the loop flag); each Update advances
 * the state by deltaTime * timeScale, then raises UpdateLocal and UpdateComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation
    {
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;
        private Skeleton skeleton;
        private Dictionary<Material, Material> customMaterialOverride;

        public Skeleton Skeleton => skeleton ?? (skeleton = new Skeleton(initialSkinName));

        public Dictionary<Material, Material> CustomMaterialOverride =>
            customMaterialOverride ?? (customMaterialOverride = new Dictionary<Material, Material>());
    }

    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        public bool loop;
        public float timeScale = 1f;
        private AnimationState animationState;

        public event UpdateBonesDelegate UpdateLocal;
        public event UpdateBonesDelegate UpdateComplete;

        public AnimationState state => animationState ?? (animationState = new AnimationState());

        public string AnimationName
        {
            get => state.GetCurrent(0)?.AnimationName;
            set
            {
                var current = state.GetCurrent(0);
                if (current != null && current.AnimationName == value && current.Loop == loop)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTrack(0);
                }
                else
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        private void Update()
        {
            Update(Time.deltaTime);
        }

        public void Update(float deltaTime)
        {
            // No pose is applied to the skeleton, no world transform is computed and UpdateWorld
            // is not raised, unlike the Spine runtime, so bones hold only what was set on them.
            state.Update(deltaTime * timeScale);
            UpdateLocal?.Invoke(this);
            UpdateComplete?.Invoke(this);
        }
    }

    public static class SkeletonExtensions
    {
        public static Vector2 SetLocalPosition(this Bone bone, Vector2 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
            return position;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : Attribute
    {
    }
}
