/*
 * Part of the plain stand-in of the Unity engine: SceneManagement. Scenes are not files here: a
 * load (done at the end of the frame) destroys the objects of the loaded scene except those kept
 * by DontDestroyOnLoad, makes the new scene active and runs the builder the host registered for
 * its name (EngineHost.RegisterScene), else the scene stays empty. A scene is known by its file
 * name without extension; its build index is its place in EngineHost.SetBuildScenes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> BuildScenes = new List<string>();
        internal static readonly Dictionary<string, System.Action> Builders = new Dictionary<string, System.Action>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> Pending = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string activeSceneName = "";

        public static Scene GetActiveScene() { return new Scene(activeSceneName); }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= BuildScenes.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene with build index " + sceneBuildIndex);
                return null;
            }

            return LoadSceneAsync(BuildScenes[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Pending.Add(new KeyValuePair<string, AsyncOperation>(Path.GetFileNameWithoutExtension(sceneName), operation));
            return operation;
        }

        // End of frame: the loads asked for, in order.
        internal static void LoadPending()
        {
            while (Pending.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = Pending[0];
                Pending.RemoveAt(0);
                foreach (Object o in Object.Live.ToArray())
                {
                    if (o is GameObject go && !go.destroyed && go.transform.parent == null && go.sceneName != GameObject.DontDestroyScene)
                    {
                        Object.DestroyNow(go);
                    }
                }

                activeSceneName = load.Key;
                if (Builders.TryGetValue(load.Key, out System.Action builder)) builder();
                load.Value.done = true;
                EngineHost.RaiseSceneLoaded(load.Key);
            }
        }

        internal static void Reset()
        {
            BuildScenes.Clear();
            Builders.Clear();
            Pending.Clear();
            activeSceneName = "";
        }
    }
}
