// Engine stand-in: audio, textures, sprites, video, cameras, lights, renderers and plain physics. Nothing is
// drawn or played aloud: textures keep their pixels, sources record what they play, players keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        /// <summary>The exposed parameters' values, as SetFloat left them.</summary>
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Unlike Unity, which returns false for a name the mixer does not expose, this stub stores
        /// any name and always returns true, so GetFloat finds only names that were set here.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

namespace UnityEngine
{
    public enum AudioType { UNKNOWN, WAV, MPEG, OGGVORBIS }
    public partial class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public static AudioClip Create(string name, int samples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = samples, channels = channels, frequency = frequency, length = (float)samples / frequency };
        }
    }
    public partial class AudioSource : Behaviour
    {
        /// <summary>Every clip this source started, in order (a stand-in record of what was heard).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        float startedAt = -1;
        bool paused;
        float oneShotUntil = -1;
        public bool isPlaying { get { return Time.time < oneShotUntil || startedAt >= 0 && !paused && clip != null && (loop || Time.time - startedAt < Math.Max(clip.length, 1e-3f)); } }
        public void Play() { played.Add(clip); startedAt = Time.time; paused = false; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, whereas Unity waits that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { played.Add(c); if (c != null) oneShotUntil = Math.Max(oneShotUntil, Time.time + c.length); }
        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { startedAt = -1; oneShotUntil = -1; }
        public void Pause() { paused = true; }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public partial class Texture2D : Texture
    {
        internal Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
        /// repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] c) { pixels = (Color32[])c.Clone(); }
        /// <summary>
        /// Apply does nothing in this stub, whereas Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply() { }
        public void Apply(bool mips) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
    }
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
    }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name }; }
        /// <summary>
        /// pixelsPerUnit is ignored in this stub, whereas Unity uses it to size the sprite in world
        /// units.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float pixelsPerUnit) { return Create(t, r, pivot); }
    }

    public partial class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        /// <summary>
        /// This always returns a new shader of that name, whereas Unity returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { if (!ids.Contains(name)) ids.Add(name); return ids.IndexOf(name); }
        internal static string NameOf(int id) { return ids[id]; }
    }
    public partial class Material : Object
    {
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; properties = new Dictionary<string, object>(m.properties); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string n, float v) { properties[n] = v; }
        public void SetFloat(int id, float v) { properties[Shader.NameOf(id)] = v; }
        public float GetFloat(string n) { return properties.TryGetValue(n, out var v) ? (float)v : 0; }
        public void SetColor(string n, Color c) { properties[n] = c; }
        public Color GetColor(string n) { return properties.TryGetValue(n, out var v) ? (Color)v : Color.white; }
        public void SetTexture(string n, Texture t) { properties[n] = t; }
        public Texture GetTexture(string n) { return properties.TryGetValue(n, out var v) ? (Texture)v : null; }
    }
    public partial class Renderer : Component
    {
        Material mat;
        bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
        public Material material { get { if (mat == null) mat = new Material((Shader)null); return mat; } set { mat = value; } }
        /// <summary>
        /// These bounds are a box at the transform's position, sized by its lossy scale rather than
        /// by any mesh or sprite, unlike Unity's bounds of the drawn geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
        public void Encapsulate(Vector3 p) { var a = Vector3.Min(min, p); var b = Vector3.Max(max, p); center = (a + b) * 0.5f; size = b - a; }
    }

    public enum LightType { Spot, Directional, Point }
    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float spotAngle { get; set; } = 30;
        public float range { get; set; } = 10;
        public Color color { get; set; } = Color.white;
    }

    public partial class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public float fieldOfView { get; set; } = 60;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // A pinhole (or orthographic) camera looking along its forward axis, the screen's origin at the bottom left.
        float HalfHeight(float dist) { return orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z), hw = hh * aspect;
            var local = new Vector3((p.x / Screen.width * 2 - 1) * hw, (p.y / Screen.height * 2 - 1) * hh, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            return new Vector3((local.x / hw + 1) / 2 * Screen.width, (local.y / hh + 1) / 2 * Screen.height, local.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
}
