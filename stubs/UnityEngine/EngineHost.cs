/*
 * Part of the plain stand-in of the Unity engine: EngineHost, the stand-in's own host surface (not
 * Unity API). It runs frames in Unity's order, resets the engine's state, and takes the input,
 * screen size and scenes that the engine would get from the device and the build.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action<string> Logged;
        public static event Action<string> SceneLoaded;

        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();

        internal static void Log(string text) { Logged?.Invoke(text); }
        internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }

        // One frame: time advances; pending Start calls; FixedUpdate (then WaitForFixedUpdate
        // resumes); Update; coroutines and Invoke timers; LateUpdate; OnGUI; end of frame (WaitForEndOfFrame
        // resumes, due Destroy calls, pending scene loads, this frame's input Down/Up cleared).
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Lifecycle.RunStarts();
            Lifecycle.Broadcast("FixedUpdate");
            Coroutines.Resume(true, false);
            Lifecycle.Broadcast("Update");
            Coroutines.Resume(false, false);
            Coroutines.RunInvokes();
            Lifecycle.Broadcast("LateUpdate");
            GUI.Labels.Clear();
            Lifecycle.Broadcast("OnGUI");
            Coroutines.Resume(false, true);
            Object.DestroyDue();
            SceneManager.LoadPending();
            Input.EndFrame();
            Object.Live.RemoveAll(o => o.destroyed);
            Lifecycle.Compact();
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6; t += deltaTime) Frame(deltaTime);
        }

        // Everything goes, without messages: objects (DontDestroyOnLoad ones too), coroutines,
        // loaded assets, PlayerPrefs (and their file), the bundle cache, time, input, scenes, quit and opened URLs.
        public static void Reset()
        {
            Restart();
            PlayerPrefs.Reset(true);
            Caching.ClearCache();
        }

        // The program ends and starts again on the same device: as Reset, but what it saved on disk
        // (PlayerPrefs, files under persistentDataPath) stays and is read again.
        public static void Restart()
        {
            foreach (Object o in Object.Live) o.destroyed = true;
            Object.Live.Clear();
            Object.PendingDestroy.Clear();
            Lifecycle.Reset();
            Coroutines.Reset();
            Resources.Reset();
            PlayerPrefs.Reset(false);
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            SetScreen(1920, 1080);
            QuitRequested = false;
            OpenedUrls.Clear();
            EventSystems.EventSystem.current = null;
            EventSystems.EventSystem.PointerOverGameObject = false;
            GUI.Labels.Clear();
        }

        #region Input

        public static Vector3 MousePosition
        {
            get { return Input.mousePosition; }
            set { Input.mousePosition = value; }
        }

        public static Vector3 Acceleration
        {
            get { return Input.acceleration; }
            set { Input.acceleration = value; }
        }

        // A change sets GetMouseButtonDown/Up until the end of the next frame.
        public static void SetMouseButton(int button, bool held)
        {
            if (held ? Input.Buttons.Add(button) : Input.Buttons.Remove(button)) (held ? Input.ButtonsDown : Input.ButtonsUp).Add(button);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if ((held ? Input.Keys.Add(key) : Input.Keys.Remove(key)) && held) Input.KeysDown.Add(key);
        }

        public static void SetAxis(string axis, float value) { Input.Axes[axis] = value; }
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }

        #endregion

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        #region Scenes

        public static void SetBuildScenes(params string[] names)
        {
            SceneManager.BuildScenes.Clear();
            SceneManager.BuildScenes.AddRange(names);
        }

        public static void RegisterScene(string name, Action builder) { SceneManager.Builders[name] = builder; }

        #endregion
    }
}
