// Part of the plain stand-in of the Unity engine: renderers, materials, sprites, text assets, particles, IMGUI, gizmos and the device (state only, nothing is drawn).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // Every name is taken to be a shader of the build; one live Shader object per name.
        public static Shader Find(string name)
        {
            lock (found)
            {
                if (!found.TryGetValue(name, out Shader shader) || shader == null) found[name] = shader = new Shader { name = name };
                return shader;
            }
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Sprite : Object
    {
        // A placeholder sprite: 100 x 100 pixels at Unity's default 100 pixels per unit.
        public Rect rect { get; set; } = new Rect(0f, 0f, 100f, 100f);
        public float pixelsPerUnit { get; set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material instance;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // The renderer's default material until one is set, as the engine gives it.
        public Material sharedMaterial
        {
            get => shared ??= new Material(Shader.Find("Sprites/Default")) { name = "Default" };
            set { shared = value; instance = null; }
        }

        // A copy of the shared material made for this renderer on first use, as in Unity.
        public Material material
        {
            get => instance ??= shared = new Material(sharedMaterial);
            set => shared = instance = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale, size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // A view of the system's emission settings: setting it through a copy changes the system, as in Unity.
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }

        bool emissionEnabled = true;
        MinMaxCurve rate = 10f;

        public EmissionModule emission => new EmissionModule(this);
        [field: NonSerialized] public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        // Stand-in's own record of the label texts drawn in this frame's OnGUI.
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class SystemInfo
    {
        // A stable id of this machine and user: a hash of their names.
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }
}
