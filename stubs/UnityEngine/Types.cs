// Stand-in for the Unity engine's value types, assets, rendering, audio, input, time, resources and
// application services that the game's scripts call. Nothing is drawn or played: art and sound are
// blank placeholders, time is virtual (Engine.cs), input is set by the host for one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

        /// <summary>
        /// Compares both floats exactly, unlike Unity, whose Vector2 == treats vectors less than
        /// about 1e-5 apart as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }

        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override bool Equals(object o) { return o is Vector2 v && v == this; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }

        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public void Set(float nx, float ny, float nz) { x = nx; y = ny; z = nz; }

        public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
        }

        // Critically damped spring toward the target, as the engine's SmoothDamp.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float dt = Time.deltaTime;
            float xo = omega * dt;
            float exp = 1f / (1f + xo + 0.48f * xo * xo + 0.235f * xo * xo * xo);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * exp;
            Vector3 output = target + (change + temp) * exp;
            if (Dot(target - current, output - target) > 0)
            {
                output = target;
                currentVelocity = (output - target) / dt;
            }
            return output;
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object o) { return o is Vector3 v && v == this; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

        /// <summary>
        /// Ignores the angles and gives the identity rotation, unlike Unity, which builds the
        /// rotation from them.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return identity; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color black { get { return new Color(0, 0, 0); } }

        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color green { get { return new Color(0, 1, 0); } }

        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color32(Color c)
        {
            // Truncates and does not clamp, unlike Unity, which clamps each channel to 0..1 and
            // rounds: 0.5 gives 127 here but 128 in Unity.
            return new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255));
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }

        public bool Contains(Vector3 p) { return Contains((Vector2)p); }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }

        public Vector3 min { get { return center - extents; } }

        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }

        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }

        public static float Floor(float f) { return (float)Math.Floor(f); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Ceil(float f) { return (float)Math.Ceiling(f); }

        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }

        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
    }

    public static class Debug
    {
        /// <summary>Every logged line goes here; the host prints them.</summary>
        public static Action<string> LogLine = Console.WriteLine;

        public static void Log(object message) { LogLine(message == null ? "Null" : message.ToString()); }

        public static void Log(object message, Object context) { Log(message); }

        /// <summary>
        /// Warnings and errors print just like Log lines, with no level marked, unlike Unity's
        /// console.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }

        public static void LogError(object message) { Log(message); }

        public static void LogException(Exception e) { Log(e.ToString()); }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float time { get { return Engine.time; } }

        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }

        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }

        public static float realtimeSinceStartup { get { return Engine.time; } }

        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Menu
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition;

        /// <summary>Host: a key pressed for the coming frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }

        /// <summary>Host: a click or tap at a screen point for the coming frame.</summary>
        public static void Tap(Vector3 at)
        {
            mousePosition = at;
            mouseDown = true;
            down.Add(KeyCode.Mouse0);
        }

        internal static void Clear()
        {
            down.Clear();
            mouseDown = false;
        }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        /// <summary>
        /// Reads the same set as anyKeyDown, unlike Unity, where anyKey stays true while a key is
        /// held.
        /// </summary>
        public static bool anyKey { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// Reports the same keys as GetKeyDown, unlike Unity, which reports a key only in the frame
        /// it is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseDown; }

        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }

        /// <summary>
        /// Always 0, while Unity counts the fingers on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text), "") { }

        public TextAsset(byte[] data, string name)
        {
            this.data = data;
            this.name = name;
        }

        public string text { get { return Encoding.UTF8.GetString(data); } }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { ARGB32, RGBA32, RGB24, Alpha8 }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>
        /// Only checks that data is not empty: nothing is decoded, and size and pixels stay as they
        /// were, unlike Unity, which reads PNG or JPG data and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        /// <summary>
        /// Indexes the array directly, unlike Unity, which clamps or repeats by wrap mode: on a
        /// 4-wide texture, (4, 0) reads (0, 1), and a point past the end throws.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

        public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }

        /// <summary>
        /// Does nothing, where Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// Gives an empty array, not the PNG data Unity returns.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped here, and pixelsPerUnit in the overload below; Unity keeps
            // both.
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }

        /// <summary>
        /// A fixed 1 by 1 box at the origin whatever the rect, unlike Unity, whose bounds follow
        /// the rect, pivot and pixels per unit.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); } }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();

        public Bounds bounds
        {
            // A box the size of the object's scale around its position, not the drawn sprite's
            // extent as in Unity.
            get { return new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, 1)); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public enum TextAlignment { Left, Center, Right }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void PlayOneShot(AudioClip c) { }

        public void PlayOneShot(AudioClip c, float volumeScale) { }

        /// <summary>
        /// With no clip ever ending, isPlaying stays true until Stop or Pause, unlike Unity;
        /// PlayOneShot above changes nothing.
        /// </summary>
        public void Play() { playing = clip != null; }

        public void Stop() { playing = false; }

        public void Pause() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, 1)); }
        }

        public bool OverlapPoint(Vector2 p) { return bounds.Contains(new Vector3(p.x, p.y, transform.position.z)); }
    }

    public class BoxCollider2D : Collider2D { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                // Where Unity returns null with no object tagged MainCamera, this stub makes a new
                // tagged object.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                if (go == null)
                {
                    go = new GameObject("Main Camera");
                    go.tag = "MainCamera";
                }
                return go.GetComponent<Camera>();
            }
        }

        // Screen pixels to world units: the screen spans 2*orthographicSize units in height around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        AnimatorStateInfo state;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return state; }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state.fullPathHash = stateNameHash;
            state.normalizedTime = normalizedTime;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        /// <summary>The data folder; the host sets it.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity's Quit ends the player; here it only logs and sets a flag.
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 160;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        // Nothing to play: the movie ends at once.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return true;
        }

        public static void Vibrate() { }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The folder of the game's resources (src/Resources, copied next to the program).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FileFor(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            string dir = Path.Combine(Root, Path.GetDirectoryName(p) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(p);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        static TextAsset Text(string file)
        {
            return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
        }

        public static Object Load(string path)
        {
            string file = FileFor(path);
            // Any matching file comes back as a TextAsset whatever it holds, unlike Unity, which
            // loads the asset in it.
            return file == null ? null : Text(file);
        }

        // Art and sound are blank placeholders; text and data are read from the file.
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path.Replace('\\', '/').TrimEnd('/'));
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (Object)Text(f)).ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.LiveObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }

    public class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }

        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
