// Part of the plain stand-in of the Unity engine: ScriptableObject (data objects; Awake and OnEnable when made or loaded).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T) CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject) CreateRaw(type);
            SerializedFields.FillNulls(so);
            Awaken(so);
            return so;
        }

        internal static void Awaken(ScriptableObject so)
        {
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
        }
    }
}
