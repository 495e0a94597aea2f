// Stand-in for UnityEngine's assets and components that draw or play: Texture2D with real pixels
// (decoded and encoded through OpenCvSharp), Sprite, Material, Camera, Canvas, Animator,
// AudioClip/AudioSource (playback is recorded, nothing sounds) and Resources.Load over the
// Resources folder copied beside the output, plus the prefabs the host's part registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    // Pixels in Unity's order: index = y * width + x, y = 0 the bottom row.
    public class Texture2D : Texture
    {
        Color32[] _pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            _pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() => (Color32[])_pixels.Clone();
        public void SetPixels32(Color32[] colors) => _pixels = (Color32[])colors.Clone();
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here. Unity clamps or repeats
        /// them according to the texture's wrap mode, which defaults to repeat.
        /// </summary>
        public Color GetPixel(int x, int y) => _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// This does nothing here, unlike Unity, which uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// This decodes any format OpenCV reads and always leaves the texture in RGBA32. Unity
        /// decodes only PNG and JPG, and gives ARGB32 and RGB24 textures for them.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            using (var mat = OpenCvSharp.Cv2.ImDecode(data, OpenCvSharp.ImreadModes.Unchanged))
            {
                if (mat.Empty()) return false;
                using (var rgba = new OpenCvSharp.Mat())
                {
                    var code = mat.Channels() == 1 ? OpenCvSharp.ColorConversionCodes.GRAY2RGBA
                        : mat.Channels() == 3 ? OpenCvSharp.ColorConversionCodes.BGR2RGBA : OpenCvSharp.ColorConversionCodes.BGRA2RGBA;
                    OpenCvSharp.Cv2.CvtColor(mat, rgba, code);
                    width = rgba.Width; height = rgba.Height; format = TextureFormat.RGBA32;
                    _pixels = new Color32[width * height];
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            var v = rgba.At<OpenCvSharp.Vec4b>(height - 1 - y, x);
                            _pixels[y * width + x] = new Color32(v.Item0, v.Item1, v.Item2, v.Item3);
                        }
                }
            }
            return true;
        }

        byte[] Encode(string ext)
        {
            using (var mat = new OpenCvSharp.Mat(height, width, OpenCvSharp.MatType.CV_8UC4))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var p = _pixels[y * width + x];
                        mat.Set(height - 1 - y, x, new OpenCvSharp.Vec4b(p.b, p.g, p.r, p.a));
                    }
                return mat.ImEncode(ext);
            }
        }
        public byte[] EncodeToPNG() => Encode(".png");
        /// <summary>
        /// The quality argument is ignored, so every JPG uses OpenCV's default quality. Unity
        /// encodes at the quality given.
        /// </summary>
        public byte[] EncodeToJPG(int quality = 75) => Encode(".jpg");
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
    }

    /// <summary>
    /// This returns a new shader for any name, where Unity returns null for a shader it can't find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// The shader is dropped here, while Unity keeps it on the material.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { if (source != null) foreach (var p in source._values) _values[p.Key] = p.Value; name = source?.name; }
        public int renderQueue { get; set; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => _values.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => _values["_Color"] = value; }
        public void SetTexture(string name, Texture t) => _values[name] = t;
        public Texture GetTexture(string name) => _values.TryGetValue(name, out var t) ? (Texture)t : null;
        public void SetFloat(string name, float v) => _values[name] = v;
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Font : Object { }
    public class TextAsset : Object { public string text { get; internal set; } public byte[] bytes { get; internal set; } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }

    public class Camera : Behaviour
    {
        /// <summary>
        /// When no camera is tagged MainCamera, this falls back to any camera, where Unity gives
        /// null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectOfType<Camera>();
        public Color backgroundColor { get; set; }
        // Screen-space canvases draw at screen coordinates here, so world and screen points agree.
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; public bool interactable { get; set; } = true; }

    public struct AnimatorStateInfo { public float normalizedTime { get; set; } }

    // Records the state played; the clips themselves are scene assets, not rebuilt.
    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        public float NormalizedTime { get; set; }
        public float speed { get; set; } = 1;
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        public void Play(string state) => Play(state, -1, 0);
        public void Play(string state, int layer) => Play(state, layer, 0);
        /// <summary>
        /// This only records the state and time. NormalizedTime is never advanced by frames the way
        /// Unity's state time is, so GetCurrentAnimatorStateInfo reports the value last set.
        /// </summary>
        public void Play(string state, int layer, float normalizedTime) { CurrentState = state; NormalizedTime = normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = NormalizedTime };
        public void SetLayerWeight(int layer, float weight) => _params["layer" + layer] = weight;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;

        // Reads the length from a PCM WAV header; other files count as empty clips.
        internal static AudioClip FromFile(string file)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            var b = File.ReadAllBytes(file);
            if (b.Length >= 44 && b[0] == 'R' && b[8] == 'W')
            {
                clip.channels = BitConverter.ToInt16(b, 22);
                clip.frequency = BitConverter.ToInt32(b, 24);
                var bytesPerSample = Math.Max(1, BitConverter.ToInt16(b, 34) / 8) * clip.channels;
                clip.samples = (b.Length - 44) / bytesPerSample;
                clip.length = clip.samples / (float)clip.frequency;
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        // Every clip started, in order, so the host's part can see what was played.
        public static readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        /// <summary>
        /// This stays true after the clip's length has passed, until Stop or Pause. In Unity it
        /// turns false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip); }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        // The host's part registers what a scene's prefab at this path holds.
        public static void RegisterPrefab(string path, Object prefab) => Prefabs[path] = prefab;

        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (Prefabs.TryGetValue(path, out var prefab) && type.IsInstanceOfType(prefab)) return prefab;
            var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".cs"));
            if (file == null) return null;
            var ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".wav" || ext == ".mp3" || ext == ".ogg")
                return type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromFile(file) : null;
            if (ext == ".png" || ext == ".jpg")
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = Path.GetFileNameWithoutExtension(file);
                // Any PNG or JPG loads as a sprite covering the whole image. Unity gives a sprite
                // only for an asset imported as one.
                if (type == typeof(Sprite)) return new Sprite { name = tex.name, texture = tex, rect = new Rect(0, 0, tex.width, tex.height) };
                return type.IsAssignableFrom(typeof(Texture2D)) ? tex : null;
            }
            // Any other extension loads as a TextAsset whatever type was asked for, where Unity
            // returns null for a type mismatch.
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
        }
    }
}
