// Part of the plain stand-in of the Unity engine: Animator (parameters and current state kept, nothing animated), AnimatorStateInfo, StateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Names seen by StringToHash, so that a state played by its hash still knows its name.
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        [NonSerialized] Dictionary<int, float> floats;
        [NonSerialized] Dictionary<int, int> ints;
        [NonSerialized] Dictionary<int, bool> bools;
        [NonSerialized] Dictionary<Type, StateMachineBehaviour> behaviours;
        [NonSerialized] AnimatorStateInfo current;

        public float speed { get; set; } = 1f;

        // A stable 32-bit FNV-1a hash of the name.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? "") hash = (hash ^ c) * 16777619;
            lock (names) names[(int)hash] = name;
            return (int)hash;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);

        /// <summary>
        /// The layer and normalized time are ignored and the state changes at once, whereas Unity
        /// applies Play at the next animator update.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string name;
            lock (names) names.TryGetValue(stateNameHash, out name);
            current = new AnimatorStateInfo(name, stateNameHash);
        }

        /// <summary>
        /// The layer index is ignored: every layer reports the one state last played.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        // Triggers are bool parameters that stay set until reset, as in Unity.
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// Nothing here ever clears a trigger, since no transition runs to consume it as one would
        /// in Unity.
        /// </summary>
        public void SetTrigger(int id) => Bools[id] = true;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => Bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Bools.TryGetValue(id, out bool v) && v;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => Floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => Ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Ints.TryGetValue(id, out int v) ? v : 0;

        // One behaviour of each type per Animator, made on the first ask.
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            behaviours ??= new Dictionary<Type, StateMachineBehaviour>();
            // Unity gives null when the controller holds no behaviour of type T; this stub makes
            // one instead.
            if (!behaviours.TryGetValue(typeof(T), out StateMachineBehaviour b)) behaviours[typeof(T)] = b = ScriptableObject.CreateInstance<T>();
            return (T)b;
        }

        Dictionary<int, float> Floats => floats ??= new Dictionary<int, float>();
        Dictionary<int, int> Ints => ints ??= new Dictionary<int, int>();
        Dictionary<int, bool> Bools => bools ??= new Dictionary<int, bool>();
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string name, int hash)
        {
            shortNameHash = hash;
            fullPathHash = name != null ? Animator.StringToHash("Base Layer." + name) : hash;
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }

        public bool IsName(string name) => shortNameHash != 0 && (Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash);
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
