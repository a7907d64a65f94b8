// A plain stand-in for the Unity engine (4.x scripting API): only what the game's scripts and the start program call.
// No renderer and no physics engine: objects, components, frames, scenes, input and stored settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class SerializeField : Attribute { }
	public enum RuntimePlatform { IPhonePlayer, LinuxPlayer }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3 (N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n => new N.Vector3(x, y, z);
		public static Vector3 zero => new Vector3();
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => n.Length();
		public Vector3 normalized => magnitude < 1e-5f ? zero : this / magnitude;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.n * f);
		public static Vector3 operator / (Vector3 a, float f) => new Vector3(a.n / f);
		public static bool operator == (Vector3 a, Vector3 b) => a.n == b.n;
		public static bool operator != (Vector3 a, Vector3 b) => a.n != b.n;
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		internal N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * MathF.PI / 180));
		internal static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			N.Vector3 f = N.Vector3.Normalize(forward.n), r = N.Vector3.Cross(up.n, f);
			r = r.Length() < 1e-5f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
			N.Vector3 u = N.Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}
		internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator * (Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, a.q));
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public override string ToString () => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		internal Object Clone () => (Object)MemberwiseClone();
		internal static GameObject Owner (Object o) => o as GameObject ?? ((Component)o).gameObject;

		public static Object Instantiate (Object original) {
			GameObject g = Owner(original);
			GameObject c = Engine.Copy(g);
			return original is GameObject ? c : c.components[g.components.IndexOf((Component)original)];
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Object c = Instantiate(original);
			Transform t = Owner(c).transform;
			t.position = position;
			t.rotation = rotation;
			return c;
		}

		public static void Destroy (Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));
		public static T FindObjectOfType<T> () where T : Object => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public static GameObject Find (string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage (string method) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, method);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T>();
		/// <summary>
		/// Children are searched whether active or not, unlike Unity's default, which leaves out
		/// inactive ones.
		/// </summary>
		public T[] GetComponentsInChildren<T> () => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Light light => GetComponent<Light>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform p;
		Vector3 local_position;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => p == null ? local_position : p.position + p.rotation * local_position;
			set => local_position = p == null ? value : p.rotation.inverse * (value - p.position);
		}

		public Quaternion rotation {
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : p.rotation.inverse * value;
		}

		public Transform parent {
			get => p;
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform FindChild (string name) => children.Find(c => c.name == name);
		public Transform GetChild (int index) => children[index];
		public int childCount => children.Count;
		public Vector3 InverseTransformPoint (Vector3 point) => rotation.inverse * (point - position);

		public void LookAt (Vector3 point, Vector3 up) {
			if (point != position) rotation = Quaternion.LookRotation(point - position, up);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void Invoke (string method, float time) => Engine.invokes.Add((this, method, Engine.time + time));
		public static void print (object message) => Console.Error.WriteLine(message);
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// Nothing applies gravity or collisions here: Engine.Frame only moves a body by its
		/// velocity. In Unity, useGravity pulls the body down.
		/// </summary>
		public bool useGravity = true;
	}

	public class Collider : Behaviour { }

	public class Renderer : Behaviour {
		public Material material = new Material();
	}

	public class Material : Object {
		public Color color = Color.white;
		public Material () { }
		public Material (Material source) { color = source.color; }
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public float dopplerLevel = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying turns on whenever a clip is set and never turns off, unlike Unity, where it
		/// ends with the clip.
		/// </summary>
		public void Play () => isPlaying = clip;
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The screen is fixed at 1280 by 720, unlike Unity, which uses the real screen size.
		/// </summary>
		const float width = 1280, height = 720;
		public static Camera main => FindObjectOfType<Camera>();
		public Vector3 ViewportToScreenPoint (Vector3 v) => new Vector3(v.x * width, v.y * height, v.z);
		public Vector3 ScreenToViewportPoint (Vector3 v) => new Vector3(v.x / width, v.y / height, v.z);
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static List<Touch> fingers = new List<Touch>();
		/// <summary>
		/// The stored value comes back raw, without the smoothing Unity gives keyboard axes.
		/// </summary>
		public static float GetAxis (string name) => axes.GetValueOrDefault(name);
		public static int touchCount => fingers.Count;
		public static Touch[] touches => fingers.ToArray();
	}

	public static class Time {
		/// <summary>
		/// Every frame here lasts exactly 0.02 s, whereas Unity's deltaTime outside physics steps
		/// varies from frame to frame.
		/// </summary>
		public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range (int min, int max) => random.Next(min, max);
		public static float Range (float min, float max) => min + (max - min) * value;
		public static float value => (float)random.NextDouble();
	}

	public static class Resources {
		/// <summary>
		/// Any name gives a new empty clip with that name, unlike Unity, which returns null when no
		/// such resource exists.
		/// </summary>
		public static Object Load (string name) => new AudioClip { name = name };
		/// <summary>
		/// Only objects in Engine.objects are searched, so templates removed by Engine.Prefab are
		/// missed. Unity also returns loaded assets.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll (Type type) => Engine.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public static class QualitySettings {
		public static float shadowDistance;
	}

	public static class Application {
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "racing");
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Writes no file, unlike Unity, which saves a screenshot.
		/// </summary>
		public static void CaptureScreenshot (string file) { }
		public static void LoadLevel (string name) => Engine.Load(name, false);
		public static void LoadLevelAdditive (string name) => Engine.Load(name, true);
	}

	public static class PlayerPrefs {
		static string file => Path.Combine(Application.persistentDataPath, "prefs.txt");
		static Dictionary<string, int> Read () => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static int GetInt (string key) => Read().GetValueOrDefault(key);

		public static void SetInt (string key, int value) {
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// What the Unity player does around the scripts: the scenes by name, the scene's objects and the frames.
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static float time;
		internal static List<(Object, float)> destroys = new List<(Object, float)>();
		internal static List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(string, bool)> loads = new List<(string, bool)>();

		public static void Prefab (GameObject g) {
			objects.Remove(g);
			foreach (Transform t in g.transform.children) Prefab(t.gameObject);
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Frame();
		}

		public static void Frame () {
			List<Component> all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
			List<MonoBehaviour> scripts = all.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in scripts) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in scripts) if (b.started && Live(b)) Send(b, "FixedUpdate");
			foreach (Rigidbody r in all.OfType<Rigidbody>()) r.transform.position += r.velocity * Time.fixedDeltaTime;
			foreach (MonoBehaviour b in scripts) if (b.started && Live(b)) Send(b, "Update");
			time += Time.deltaTime;
			foreach (var i in invokes.Where(i => i.Item3 <= time).ToList()) {
				invokes.Remove(i);
				if (i.Item1) Send(i.Item1, i.Item2);
			}
			foreach (var d in destroys.Where(d => d.Item2 <= time).ToList()) {
				destroys.Remove(d);
				Kill(Object.Owner(d.Item1));
			}
			foreach ((string name, bool additive) in loads.ToList()) {
				if (!additive) {
					foreach (GameObject g in objects.ToList()) Kill(g);
					Application.loadedLevelName = name;
				}
				scenes[name]();
			}
			loads.Clear();
		}

		static bool Live (MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		internal static void Send (MonoBehaviour b, string method) {
			try {
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Load (string name, bool additive) {
			if (scenes.ContainsKey(name)) loads.Add((name, additive));
			else Console.Error.WriteLine("Level '" + name + "' couldn't be loaded because it is not in this build");
		}

		internal static GameObject Copy (GameObject g) {
			GameObject c = new GameObject(g.name);
			c.SetActive(g.activeSelf);
			c.transform.position = g.transform.position;
			c.transform.rotation = g.transform.rotation;
			foreach (Component k in g.components.Skip(1)) {
				Component n = (Component)k.Clone();
				n.gameObject = c;
				if (n is MonoBehaviour b) b.started = false;
				c.components.Add(n);
			}
			foreach (Transform t in g.transform.children) Copy(t.gameObject).transform.parent = c.transform;
			return c;
		}

		static void Kill (GameObject g) {
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
			g.transform.parent?.children.Remove(g.transform);
		}
	}
}
