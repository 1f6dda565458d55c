// Stand-in for what Unity draws and plays: Camera (orthographic conversions), renderers, sprites, particles,
// lights, the Animator and AudioSource. They are data holders that keep what is set; nothing is drawn. The art is
// blank: a Sprite or AudioClip is only a name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    /// <summary>An orthographic camera: world, viewport (0..1) and screen (pixels, from Screen) points.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Camera rotation is ignored and the orthographic flag is never read, so these conversions
        /// match Unity's only for an unrotated orthographic camera; Unity's account for both.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component
    {
        [SerializeField] bool enabledValue = true;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 0.2f;
        /// <summary>
        /// Does nothing, since no trail points are kept; Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool emissionEnabled = true;
        [SerializeField] float startLifetime = 1f;

        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startLifetime
            {
                get => new MinMaxCurve(system.startLifetime);
                set => system.startLifetime = value.constantMax;
            }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float constant) { constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    /// <summary>Plays nothing: a one-shot that is heard (source not muted, enabled and live) records its clip's name.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Every clip heard from any source, in order.</summary>
        public static readonly List<string> Heard = new List<string>();
        public bool mute;
        public float time;
        float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || mute || !isActiveAndEnabled) return;
            Heard.Add(clip.name);
            playingUntil = Mathf.Max(playingUntil, Time.time + clip.length);
        }

        public void Stop() => playingUntil = -1;

        internal static void Reset() => Heard.Clear();
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Immediate-mode labels: what OnGUI drew in the last frame.</summary>
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Position and style are ignored and only the text is recorded; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
}
