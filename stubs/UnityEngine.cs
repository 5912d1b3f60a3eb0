// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members the
// scripts call, plus Engine, the player loop that Unity runs natively. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null and reads as false.
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? (object)a == b : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Takes only a GameObject: a component passed here throws InvalidCastException in this
		/// stub, while Unity's Destroy also removes a single component.
		/// </summary>
		public static void Destroy (Object obj) { Engine.toDestroy.Add ((GameObject)obj); }
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws for a tag not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		bool self = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }
		public void SetActive (bool value) { self = value; }

		public T GetComponent<T> () where T : Component { return GetComponents<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T> ().ToArray (); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform) {
				components.Remove (transform);
				transform = c as Transform;
			}
			components.Add (c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && activeInHierarchy) {
				b.Send ("Awake");
				b.Send ("OnEnable");
			}
			return c;
		}

		/// <summary>
		/// A message with no receiving method does nothing in this stub, while Unity's SendMessage
		/// logs an error by default.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ())
				b.Send (methodName, value);
		}

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }

		public T[] GetComponentsInChildren<T> () where T : Component {
			return Engine.objects.Where (o => o.activeInHierarchy && Below (o.transform)).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}

		bool Below (Transform t) { return t != null && (t == transform || Below (t.parent)); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>> ();

		// Invoked methods run after that many seconds of scaled time, so never while timeScale is 0.
		public void Invoke (string methodName, float time) { invokes.Add (new KeyValuePair<string, double> (methodName, Engine.now + time)); }
		public void CancelInvoke () { invokes.Clear (); }
		public void CancelInvoke (string methodName) { invokes.RemoveAll (i => i.Key == methodName); }

		internal void Send (string methodName, params object[] args) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Stored apart from the parent, so in this stub moving a parent does not move its
		/// children, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Rotate (float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler (xAngle, yAngle, zAngle); }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}

	public class RectTransform : Transform {
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}

		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) { return Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z); }

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			float s = Mathf.Sin (degrees * Mathf.Deg2Rad / 2);
			return new Quaternion (ax * s, ay * s, az * s, Mathf.Cos (degrees * Mathf.Deg2Rad / 2));
		}

		// Turns +z toward forward with world up kept up: a yaw, then a pitch (positive looks down).
		public static Quaternion LookRotation (Vector3 forward) {
			float yaw = Mathf.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Atan2 (forward.y, Mathf.Sqrt (forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg;
			return Euler (pitch, yaw, 0);
		}

		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180;
		public const float Rad2Deg = 180 / (float)Math.PI;
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Clamp (float value, float min, float max) { return Math.Max (min, Math.Min (max, value)); }
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// In this stub this is a fixed 1/60 s times timeScale, while Unity measures how long the
		/// last frame took.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		// The keys pressed for this frame, by name ("a", "escape", ...); the engine clears them after it.
		public static HashSet<string> keysDown = new HashSet<string> ();
		public static bool GetKeyDown (string name) { return keysDown.Contains (name); }
		public static bool GetKeyDown (KeyCode key) { return GetKeyDown (key.ToString ().ToLowerInvariant ()); }
	}

	// Kept in PlayerPrefs.txt in the working directory, one key=value a line, written on each change.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string> ();
					if (File.Exists (file))
						foreach (string line in File.ReadAllLines (file))
							if (line.Contains ('='))
								prefs [line.Substring (0, line.IndexOf ('=')).Trim ()] = line.Substring (line.IndexOf ('=') + 1).Trim ();
				}
				return prefs;
			}
		}

		static void Set (string key, string value) {
			Prefs [key] = value;
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static int GetInt (string key, int defaultValue = 0) {
			string v;
			int i;
			return Prefs.TryGetValue (key, out v) && int.TryParse (v, out i) ? i : defaultValue;
		}

		public static float GetFloat (string key) {
			string v;
			float f;
			return Prefs.TryGetValue (key, out v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
		}

		public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set (key, value); }

		public static void DeleteAll () {
			Prefs.Clear ();
			File.Delete (file);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject o = Engine.objects.FirstOrDefault (g => g.tag == "MainCamera" && g.activeInHierarchy);
				return o ? o.GetComponent<Camera> () : null;
			}
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		// What this source has played: a disabled source, or one on an inactive object, plays nothing.
		public List<AudioClip> played = new List<AudioClip> ();
		public void PlayOneShot (AudioClip clip) {
			if (isActiveAndEnabled)
				played.Add (clip);
		}
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class Animator : Behaviour {
		public string state;
		public void Play (string stateName) { state = stateName; }
	}

	public class Rigidbody : Component {
		public Vector3 force;
		/// <summary>
		/// In this stub only the last force is kept and nothing moves, where Unity adds the force
		/// to the body's physics.
		/// </summary>
		public void AddForce (float x, float y, float z) { force = new Vector3 (x, y, z); }
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 size;
		public Vector3 center;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class TextMesh : Component {
		public string text;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application {
		/// <summary>
		/// Always 0 in this stub, where Unity gives the index of the last loaded level.
		/// </summary>
		public static int loadedLevel { get { return 0; } }
		public static void Quit () { Engine.quit = true; }
		/// <summary>
		/// Prints the address in this stub instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
	}

	// The player loop: objects in the order they were made; per frame, Start for behaviours new to
	// it, Update for every active one (also while timeScale is 0), due invokes, then destruction.
	public static class Engine {
		public const float frameTime = 1f / 60;
		public static List<GameObject> objects = new List<GameObject> ();
		public static bool quit;
		internal static double now;
		internal static List<GameObject> toDestroy = new List<GameObject> ();
		internal static bool reload;
		static Action build;

		public static void Load (Action buildScene) {
			foreach (GameObject o in objects.ToList ())
				Remove (o);
			build = buildScene;
			build ();
		}

		public static void Frame () {
			if (reload) {
				reload = false;
				Load (build);
			}
			now += Time.deltaTime;
			foreach (MonoBehaviour b in Running ().Where (b => !b.started)) {
				b.started = true;
				b.Send ("Start");
			}
			foreach (MonoBehaviour b in Running ())
				b.Send ("Update");
			foreach (MonoBehaviour b in objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ())
				foreach (KeyValuePair<string, double> i in b.invokes.Where (i => i.Value <= now + 1e-6).ToList ())
					if (!b.destroyed && b.invokes.Remove (i))
						b.Send (i.Key);
			foreach (GameObject o in toDestroy.ToList ())
				Remove (o);
			toDestroy.Clear ();
			Input.keysDown.Clear ();
		}

		static List<MonoBehaviour> Running () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
		}

		static void Remove (GameObject o) {
			if (o.destroyed)
				return;
			foreach (GameObject child in objects.Where (c => c.transform.parent == o.transform).ToList ())
				Remove (child);
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ()) {
				if (b.isActiveAndEnabled)
					b.Send ("OnDisable");
				b.Send ("OnDestroy");
			}
			foreach (Component c in o.components)
				c.destroyed = true;
			o.destroyed = true;
			objects.Remove (o);
		}
	}
}
