/*
 * Gives each subclass one static instance. It is found in the scene on first access, or created on
 * a new GameObject when none exists.
 */
using UnityEngine;

namespace ZalvaFen
{
    public abstract class MonoBehaviourSingleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<T>();

                    if (!instance)
                    {
                        instance = new GameObject("NewGameObject").AddComponent<T>();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Each Awake overwrites the instance, so with duplicates the last one awoken wins.
        /// Overrides must call base.Awake.
        /// </summary>
        public virtual void Awake()
        {
            instance = this as T;
        }
    }
}
