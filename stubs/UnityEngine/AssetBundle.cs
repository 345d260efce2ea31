// Part of the plain stand-in of the Unity engine: AssetBundle and Caching, the bundle cache (files
// under Application.persistentDataPath/UnityCache, one per bundle name and version). An AssetBundle file is
// the stand-in's own plain format, a small JSON file:
//   {"name": "season1_clips_v3",
//    "scenes": ["Assets/Scenes/ComicSeason1.unity", ...],
//    "assets": [{"name": "intro", "type": "UnityEngine.Video.VideoClip"}, ...]}
// name is the bundle's name, scenes its scene paths (a bundle with scenes is a streamed-scene
// bundle), assets the names and engine types of its assets. Loading an asset makes a named
// placeholder object of that type (nothing is decoded or played); each asset is made once per
// bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private string[] scenePaths;
        private (string name, Type type)[] assets;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public bool isStreamedSceneAssetBundle => scenePaths.Length > 0;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }

            return Parse(File.ReadAllBytes(path));
        }

        internal static AssetBundle Parse(byte[] bytes)
        {
            try
            {
                using (var document = JsonDocument.Parse(bytes))
                {
                    var root = document.RootElement;
                    return new AssetBundle
                    {
                        name = root.GetProperty("name").GetString(),
                        scenePaths = root.GetProperty("scenes").EnumerateArray().Select(s => s.GetString()).ToArray(),
                        assets = root.GetProperty("assets").EnumerateArray()
                            .Select(a => (a.GetProperty("name").GetString(),
                                typeof(Object).Assembly.GetType(a.GetProperty("type").GetString(), true)))
                            .ToArray()
                    };
                }
            }
            catch (Exception)
            {
                Debug.LogError("Failed to read data for the AssetBundle.");
                return null;
            }
        }

        public string[] GetAllScenePaths()
        {
            return (string[]) scenePaths.Clone();
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets<Object>();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return assets.Where(a => typeof(T).IsAssignableFrom(a.type)).Select(a => (T) Load(a.name, a.type)).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAllAssets<T>().FirstOrDefault(asset => asset.name == name);
        }

        private Object Load(string assetName, Type type)
        {
            if (!loaded.TryGetValue(assetName, out var asset))
            {
                asset = (Object) Activator.CreateInstance(type, true);
                asset.name = assetName;
                loaded[assetName] = asset;
            }

            return asset;
        }

        /// <summary>Unloads the bundle (it then compares equal to null); with true, the assets
        /// loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in loaded.Values)
                {
                    Destroy(asset);
                }
            }

            loaded.Clear();
            Destroy(this);
        }
    }

    public static class Caching
    {
        internal static string Folder => Path.Combine(Application.persistentDataPath, "UnityCache");
        internal static readonly object Lock = new object();

        /// <summary>Counts the clears: a request made before a clear keeps nothing after it.</summary>
        internal static int Generation;

        /// <summary>Keeps a downloaded bundle, unless the cache was cleared since its request was made.</summary>
        internal static void Keep(string file, byte[] data, int generation)
        {
            lock (Lock)
            {
                if (generation == Generation && !File.Exists(file))
                {
                    Directory.CreateDirectory(Folder);
                    File.WriteAllBytes(file, data);
                }
            }
        }

        /// <summary>Deletes every kept bundle.</summary>
        public static bool ClearCache()
        {
            lock (Lock)
            {
                Generation++;
                if (Directory.Exists(Folder))
                {
                    Directory.Delete(Folder, true);
                }
            }

            return true;
        }
    }
}
