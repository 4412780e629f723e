// Stand-in for the game engine's (Unity's) values, devices and built-in components: plain versions of
// what the pages call. The screen, the mouse and the data folder are set by host/; art is a blank
// placeholder; sounds, films, the screen orientation and the share intent each print one line.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	/// <summary>Held as its Euler angles.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler) {
			// The angles are kept as given and not reduced. In Unity, eulerAngles read back in the
			// range 0 to 360.
			return new Quaternion { eulerAngles = euler };
		}

		public override string ToString() {
			return eulerAngles.ToString();
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }

		public static bool operator ==(Color x, Color y) { return x.Equals(y); }
		public static bool operator !=(Color x, Color y) { return !x.Equals(y); }
		public override bool Equals(object o) { return o is Color c && c.r == r && c.g == g && c.b == b && c.a == a; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

		public static implicit operator Color(Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public static class Time {
		public static float time;
		public static int frameCount;
		/// <summary>
		/// This stub has a fixed step of 1/30 second, unlike Unity, where deltaTime is the measured
		/// time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30; } }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>From min to max - 1.</summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}

	public enum ScreenOrientation { Portrait, AutoRotation }

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		static ScreenOrientation current = ScreenOrientation.Portrait;

		public static ScreenOrientation orientation {
			get { return current; }
			set {
				current = value;
				Console.WriteLine("screen orientation: " + value);
			}
		}
	}

	/// <summary>The mouse as the host sets it for one frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp;

		/// <summary>
		/// In this stub any button other than 0 is never reported, unlike Unity, which tracks the
		/// right and middle buttons as well.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}
	}

	public static class Application {
		public static string persistentDataPath = "";
	}

	/// <summary>Gives a blank placeholder named by its path.</summary>
	public static class Resources {
		public static T Load<T>(string path) where T : Object, new() {
			// This stub never gives null, even for a path with no asset, unlike Unity's
			// Resources.Load, which returns null then.
			return new T { name = path };
		}
	}

	public class Sprite : Object {
	}

	public class RenderTexture : Object {
	}

	/// <summary>Every sound lasts one second.</summary>
	public class AudioClip : Object {
		public float length { get { return 1; } }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float startedAt = -1;

		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < clip.length); } }

		public void Play() {
			startedAt = Time.time;
			Console.WriteLine("sound start: " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() {
			if (startedAt < 0) return;
			startedAt = -1;
			Console.WriteLine("sound stop: " + clip.name);
		}
	}

	public enum TextureFormat { RGB24 }

	/// <summary>Blank; EncodeToPNG writes a real PNG of its size.</summary>
	public class Texture2D : Object {
		public readonly int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int x, int y) {
		}

		public void Apply() {
		}

		public byte[] EncodeToPNG() {
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			chunk(png, "IHDR", bigEndian(width).Concat(bigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row);
			}
			chunk(png, "IDAT", pixels.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] bigEndian(int n) {
			return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
		}

		static void chunk(Stream s, string type, byte[] data) {
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xffffffff;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(bigEndian(data.Length));
			s.Write(body);
			s.Write(bigEndian((int)~crc));
		}
	}

	/// <summary>Screen and world points are the same.</summary>
	public class Camera : Behaviour {
		public RenderTexture targetTexture;
		public bool orthographic;
		public float orthographicSize;

		public Ray ScreenPointToRay(Vector3 point) { return new Ray { origin = point }; }
		public Vector3 WorldToScreenPoint(Vector3 point) { return point; }
		public Vector3 ScreenToWorldPoint(Vector3 point) { return point; }
	}

	public class Canvas : Behaviour {
		public Camera worldCamera;
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	/// <summary>Plays no animation.</summary>
	public class Animator : Behaviour {
		public void SetTrigger(string name) {
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
	}

	public class SphereCollider : Collider {
	}

	public class CapsuleCollider : Collider {
	}

	public class MeshCollider : Collider {
	}

	public static class Physics {
		/// <summary>Hits the active collider whose object lies nearest the ray's x, y, within 50 units.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			Collider best = Engine.roots.ToList().SelectMany(g => g.GetComponentsInChildren<Collider>())
				.Where(c => c.enabled && distance(c, ray) < 50).OrderBy(c => distance(c, ray)).FirstOrDefault();
			hit = new RaycastHit { collider = best, point = best ? best.transform.position : Vector3.zero };
			return best;
		}

		static float distance(Collider c, Ray ray) {
			Vector3 d = c.transform.position - ray.origin;
			return new Vector3(d.x, d.y).magnitude;
		}
	}

	public enum FullScreenMovieControlMode { Minimal }
	public enum FullScreenMovieScalingMode { AspectFit }

	public static class Handheld {
		public static void PlayFullScreenMovie(string path, Color background, FullScreenMovieControlMode control, FullScreenMovieScalingMode scaling) {
			Console.WriteLine("film: " + path);
		}
	}

	/// <summary>Each call prints one line instead of reaching Java.</summary>
	public class AndroidJavaObject {
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public void Call(string method, params object[] args) {
			Console.WriteLine("android: " + className + "." + method + "(" + string.Join(", ", args) + ")");
		}

		public T Call<T>(string method, params object[] args) {
			Call(method, args);
			return this is T self ? self : default(T);
		}

		public T CallStatic<T>(string method, params object[] args) {
			Call(method, args);
			return (T)(object)new AndroidJavaObject(className + "." + method + "(" + string.Join(", ", args) + ")");
		}

		public T GetStatic<T>(string field) {
			// In this stub a string field gives back its own name, unlike Unity, where it reads
			// the value of the Java static field.
			return typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(className + "." + field);
		}

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
