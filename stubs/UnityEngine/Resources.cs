/*
 * Part of the plain stand-in of the Unity engine: Resources. An asset is a ScriptableObject whose
 * serialized fields are the JSON file <program folder>/Resources/<path>.json; it is made once per
 * path (CreateInstance without messages), filled with JsonUtility, then gets Awake and OnEnable
 * as Unity's loaded assets do. Other assets (a placeholder Sprite, an AudioMixer ...) are the
 * engine object filled from their file the same way; a field of an asset that refers to another
 * asset holds that asset's path. No file gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Loaded.TryGetValue(path, out Object asset) && asset)
            {
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            }

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file) || !typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
            var so = Object.CreateRaw(systemTypeInstance);
            so.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            SerializedFields.FillNulls(so);
            Loaded[path] = so;
            if (so is ScriptableObject scriptable) ScriptableObject.Awaken(scriptable);
            return so;
        }

        // Every live object of the type: inactive ones too, and the loaded or made ScriptableObjects.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in Object.Live)
            {
                if (o is T t && !o.destroyed) found.Add(t);
            }

            return found.ToArray();
        }

        internal static void Reset()
        {
            Loaded.Clear();
        }
    }
}
