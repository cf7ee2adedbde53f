// Stand-in for Unity's rendering, audio and particle components and assets: Camera, renderers, Mesh, Material,
// textures, Sprite, TextMesh, CanvasGroup, AudioSource/AudioClip (time runs while playing), ParticleSystem.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        float? fixedAspect;
        public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
        /// <summary>
        /// Nothing is drawn in this stub, unlike Unity, where Render draws the camera's view into
        /// its target.
        /// </summary>
        public void Render() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] Material own;
        // The renderer's own copy of its material, made on first use (as Unity does).
        public Material material
        {
            get
            {
                if (own == null || own != sharedMaterial) sharedMaterial = own = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                return own;
            }
            set { sharedMaterial = own = value; }
        }
        protected virtual Vector3 LocalSize { get { return Vector3.zero; } }
        /// <summary>
        /// Bounds in this stub come only from lossy scale times LocalSize around the position and
        /// ignore rotation, unlike Unity's world-space box, which grows to cover a rotated
        /// renderer.
        /// </summary>
        public Bounds bounds
        {
            get { Vector3 s = transform.lossyScale, l = LocalSize; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), Mathf.Abs(s.z * l.z))); }
        }
    }

    public class MeshRenderer : Renderer
    {
        protected override Vector3 LocalSize { get { Mesh m = GetComponent<MeshFilter>()?.sharedMesh; return m != null ? m.bounds.size : Vector3.one; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public bool flipX, flipY;
        protected override Vector3 LocalSize { get { return sprite != null ? sprite.bounds.size : Vector3.zero; } }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public void Clear() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); }
        internal override Object CloneAsset() { Material m = new Material(this); return m; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? v as Texture : null; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>
        /// These bounds stay centred on the origin whatever the pivot, whereas in Unity the centre
        /// shifts with the sprite's pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 2;
        public int samples { get { return (int)(length * frequency); } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        [System.NonSerialized] float position;
        [System.NonSerialized] bool playing, paused;

        public bool isPlaying { get { return playing; } }
        public float time { get { return position; } set { position = Mathf.Max(0f, value); } }
        public void Play() { if (clip != null) { playing = true; paused = false; } }
        public void Stop() { playing = paused = false; position = 0f; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }

        // Real (unscaled) time, as audio keeps playing when the time scale is 0.
        internal void Advance(float dt)
        {
            if (!playing || !enabled) return;
            position += dt * pitch;
            if (position < clip.length) return;
            if (loop && clip.length > 0f) position %= clip.length;
            else Stop();
        }
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient startColor = new MinMaxGradient(Color.white);
        MinMaxCurve gravityModifier;
        float duration = 1f;
        bool looping;
        [System.NonSerialized] float elapsed;
        [System.NonSerialized] bool playing, stopping;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public float time { get { return elapsed; } }

        IEnumerable<ParticleSystem> Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) { p.playing = true; p.stopping = false; p.elapsed = 0f; } }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) if (p.playing) { p.playing = false; p.stopping = true; } }
        public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) p.elapsed = 0f; }

        // After the main module's duration (unless looping) the system stops and its object gets OnParticleSystemStopped.
        internal void Advance(float dt)
        {
            if (playing)
            {
                elapsed += dt;
                // A non-looping system stops as soon as elapsed reaches the duration, with no
                // particle lifetime after it, whereas Unity keeps the system alive until its last
                // particle dies.
                if (!looping && elapsed >= duration) { playing = false; stopping = true; }
            }
            if (!stopping) return;
            stopping = false;
            // This stub sends OnParticleSystemStopped on every stop, while Unity sends it only
            // when the main module's stop action is set to Callback.
            Engine.SendToObject(gameObject, "OnParticleSystemStopped");
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
            public MinMaxCurve gravityModifier { get { return system.gravityModifier; } set { system.gravityModifier = value; } }
            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.looping; } set { system.looping = value; } }
        }

        public struct MinMaxGradient
        {
            public Color color, colorMin, colorMax;
            public MinMaxGradient(Color color) { this.color = colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { color = max; colorMin = min; colorMax = max; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float constant) { this.constant = constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
