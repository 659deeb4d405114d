// Engine stand-in: image decoding and encoding (through Mono's System.Drawing), file downloads (WWW,
// UnityWebRequest on file paths and URLs), screenshots, video players, particles, meshes and curves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using D = System.Drawing;

namespace UnityEngine
{
    public partial class Texture2D
    {
        /// <summary>Decodes PNG/JPEG (and what else System.Drawing reads) into this texture, bottom row first.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var ms = new MemoryStream(data))
                using (var bmp = new D.Bitmap(ms))
                {
                    Resize(bmp.Width, bmp.Height);
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            var c = bmp.GetPixel(x, height - 1 - y);
                            pixels[y * width + x] = new Color32(c.R, c.G, c.B, c.A);
                        }
                }
                return true;
            }
            catch (Exception) { Resize(8, 8); return false; }
        }
        public byte[] EncodeToPNG() { return Encode(D.Imaging.ImageFormat.Png); }
        byte[] Encode(D.Imaging.ImageFormat f)
        {
            using (var bmp = new D.Bitmap(Math.Max(width, 1), Math.Max(height, 1)))
            using (var ms = new MemoryStream())
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var c = pixels[y * width + x];
                        bmp.SetPixel(x, height - 1 - y, D.Color.FromArgb(c.a, c.r, c.g, c.b));
                    }
                bmp.Save(ms, f);
                return ms.ToArray();
            }
        }
        /// <summary>Reads from the active render texture (a blank screen: nothing is drawn).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active?.source;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, from != null ? from.GetPixel((int)source.x + x, (int)source.y + y) : Color.black);
        }
    }
    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D t, byte[] data) { return t.LoadImage(data); }
        public static byte[] EncodeToPNG(Texture2D t) { return t.EncodeToPNG(); }
    }

    public partial class RenderTexture
    {
        internal Texture2D source;
    }
    public static class Graphics
    {
        /// <summary>
        /// Only a reference is kept, not a copy, so later changes to the source texture show
        /// through the render texture, whereas Unity copies the pixels.
        /// </summary>
        public static void Blit(Texture src, RenderTexture dst) { dst.source = src as Texture2D ?? (src as RenderTexture)?.source; }
        public static void CopyTexture(Texture src, Texture dst)
        {
            var s = src as Texture2D ?? (src as RenderTexture)?.source;
            if (dst is Texture2D d && s != null) d.SetPixels32(s.GetPixels32());
            else if (dst is RenderTexture r) r.source = s;
        }
        /// <summary>As CopyTexture: formats are not kept here.</summary>
        public static bool ConvertTexture(Texture src, Texture dst) { CopyTexture(src, dst); return true; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank screen-sized PNG: the stand-in draws nothing.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var t = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(filename, t.EncodeToPNG());
        }
    }

    /// <summary>Reads a local file (plain path or file:// URL) when it is first asked for.</summary>
    public partial class WWW : AsyncOperation, IDisposable
    {
        public string url { get; }
        public WWW(string url) { this.url = url; }
        /// <summary>
        /// Only file: URLs are turned into paths, and anything else, http included, is used as a
        /// local path, so web addresses give the Cannot open error here, whereas Unity would
        /// download them.
        /// </summary>
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) url = new Uri(url).LocalPath;
            return url;
        }
        /// <summary>
        /// The file is read synchronously on each access to bytes, text or texture, so the request
        /// always counts as done, whereas Unity reports false until the download finishes.
        /// </summary>
        public override bool isDone { get { return true; } internal set { } }
        public string error { get { return File.Exists(LocalPath(url)) ? null : "Cannot open " + url; } }
        public byte[] bytes { get { return error == null ? File.ReadAllBytes(LocalPath(url)) : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AudioClip GetAudioClip() { return GetAudioClip(true, false); }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
        /// <summary>A clip named after the file, its length read from a WAV header; other formats give length 0.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(LocalPath(url)) };
            var b = bytes;
            if (b.Length >= 44 && System.Text.Encoding.ASCII.GetString(b, 0, 4) == "RIFF")
            {
                clip.channels = BitConverter.ToInt16(b, 22);
                clip.frequency = BitConverter.ToInt32(b, 24);
                int byteRate = BitConverter.ToInt32(b, 28);
                for (int p = 12; p + 8 <= b.Length; p += 8 + BitConverter.ToInt32(b, p + 4))
                    if (System.Text.Encoding.ASCII.GetString(b, p, 4) == "data")
                    {
                        int size = Math.Min(BitConverter.ToInt32(b, p + 4), b.Length - p - 8);
                        clip.length = byteRate > 0 ? (float)size / byteRate : 0;
                        clip.samples = (int)(clip.length * clip.frequency);
                        break;
                    }
            }
            return clip;
        }
        public void Dispose() { }
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true; // play on awake, Unity's default
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length { get { return keys.Length; } }
        /// <summary>Piecewise linear between the keys, held flat outside them.</summary>
        public float Evaluate(float t)
        {
            // Values here lie on straight lines between keys, whereas Unity's curves ease between
            // keys along their tangents, so results between keys differ.
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
    }
    public partial class MeshFilter : Component
    {
        /// <summary>
        /// Unity's mesh getter gives the filter its own copy of a shared mesh on first access,
        /// whereas here mesh and sharedMesh are one object, so edits reach every user of it.
        /// </summary>
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }
    public partial class ComputeShader : Object { }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    /// <summary>Keeps url, time and state. Nothing is decoded: the length stays 0, and once played the player shows a
    /// blank (black) frame.</summary>
    public partial class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public double time { get; set; }
        public double length { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isPrepared { get; private set; }
        public bool playOnAwake { get; set; } = true;
        public Texture texture { get; set; }
        public RenderTexture targetTexture { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        readonly Dictionary<ushort, AudioSource> targets = new Dictionary<ushort, AudioSource>();
        public void EnableAudioTrack(ushort track, bool on) { }
        public void SetTargetAudioSource(ushort track, AudioSource s) { targets[track] = s; }
        public AudioSource GetTargetAudioSource(ushort track) { return targets.TryGetValue(track, out var s) ? s : null; }
        /// <summary>
        /// The player is ready at once, with none of the preparation wait that Unity has.
        /// </summary>
        public void Prepare() { isPrepared = true; }
        public void Play() { isPrepared = true; isPlaying = true; isPaused = false; if (texture == null) texture = new Texture2D(160, 90); }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Stop() { isPlaying = false; isPaused = false; time = 0; }
    }
}

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>
        /// This is always false, and a missing file is reported through isHttpError and error
        /// instead, whereas Unity counts a failed connection as a network error.
        /// </summary>
        public bool isNetworkError { get { return false; } }
        public bool isHttpError { get { return error != null; } }
        public Result result { get { return error == null ? Result.Success : Result.ConnectionError; } }
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        /// <summary>
        /// The request is synchronous and reads files only, so the handler gets the bytes before
        /// this returns, whereas Unity would fetch the URL over the network.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = WWW.LocalPath(url);
            if (File.Exists(path)) downloadHandler.Receive(File.ReadAllBytes(path));
            else error = "Cannot connect to destination host";
            isDone = true;
            return new UnityWebRequestAsyncOperation();
        }
        public void Dispose() { }
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }
    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
        internal virtual void Receive(byte[] d) { data = d; }
    }
    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] d) { base.Receive(d); texture = new Texture2D(2, 2); texture.LoadImage(d); }
    }
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() }; }
    }
}
