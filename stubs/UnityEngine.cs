// A plain stand-in for the game engine, which this project does not hold: only the members that
// the scripts in src/ call, and the few that the example (the host's part) needs to lay out a
// scene and run frames. It keeps one scene of live objects and runs the scripts' callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static readonly List<GameObject> doomed = new List<GameObject>();

		public virtual string name { get; set; }

		// Takes effect at the end of the current frame.
		public static void Destroy(Object obj) {
			// Only a GameObject is ever destroyed here; a component passed in stays on its object,
			// whereas Unity removes that component.
			if (obj is GameObject go) doomed.Add(go);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type) {
			return GameObject.live.SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
		}

		internal static void DestroyDoomed() {
			foreach (GameObject go in doomed.ToList()) go.Remove();
			doomed.Clear();
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => live.Find(g => g.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => live.FindAll(g => g.tag == tag).ToArray();

		// Calls the parameterless method of that name on every script of the object, private ones too.
		public void SendMessage(string methodName, SendMessageOptions options) {
			int received = components.OfType<MonoBehaviour>().Count(b => b.Call(methodName));
			if (received == 0 && options == SendMessageOptions.RequireReceiver) {
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag };
			copy.transform.position = transform.position;
			copy.transform.eulerAngles = transform.eulerAngles;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		// The object and its children leave the scene; their scripts get OnDestroy.
		internal void Remove() {
			if (!live.Remove(this)) return;
			foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) b.Call("OnDestroy");
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		// A copy with the same field values, on another object.
		internal Component CopyTo(GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is MonoBehaviour b) b.started = false;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) => Console.WriteLine(message);

		// Runs the parameterless method of that name where the script has one.
		internal bool Call(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			method?.Invoke(this, null);
			return method != null;
		}
	}

	// Positions and angles are the world's: a child keeps its own and does not follow its parent.
	public class Transform : Component {
		Vector3 angles;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles { get => angles; set => angles = new Vector3(Degrees(value.x), Degrees(value.y), Degrees(value.z)); }
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];

		// Rotates by the euler angles in the engine's order: z, then x, then y.
		public Vector3 TransformDirection(Vector3 v) {
			float z = angles.z * Mathf.Deg2Rad, x = angles.x * Mathf.Deg2Rad, y = angles.y * Mathf.Deg2Rad;
			v = new Vector3(v.x * Mathf.Cos(z) - v.y * Mathf.Sin(z), v.x * Mathf.Sin(z) + v.y * Mathf.Cos(z), v.z);
			v = new Vector3(v.x, v.y * Mathf.Cos(x) - v.z * Mathf.Sin(x), v.y * Mathf.Sin(x) + v.z * Mathf.Cos(x));
			return new Vector3(v.x * Mathf.Cos(y) + v.z * Mathf.Sin(y), v.y, v.z * Mathf.Cos(y) - v.x * Mathf.Sin(y));
		}

		static float Degrees(float a) => (a % 360 + 360) % 360;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Renderer : Behaviour { }

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class CharacterController : Component {
		/// <summary>
		/// The object moves by the whole motion and passes through colliders, unlike Unity, where
		/// the controller stops against colliders and climbs steps and slopes.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public class AnimationClip : Object { }

	public class AnimationState {
		public string name;
	}

	public class Animation : Behaviour, IEnumerable {
		readonly List<AnimationState> states = new List<AnimationState>();
		string playing;

		public bool isPlaying => playing != null;

		/// <summary>
		/// The clip itself is dropped and only a state of that name is kept, whereas Unity stores
		/// the clip under that name.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName });

		public bool Play(string animation) {
			if (states.All(s => s.name != animation)) return false;
			playing = animation;
			return true;
		}

		public bool IsPlaying(string name) => playing == name;

		public IEnumerator GetEnumerator() => states.GetEnumerator();
	}

	public class Collider : Component { }

	// A box centred on its object's position, its size scaled by the object's localScale.
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision { }

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
		public Vector3 eulerAngles { get; set; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) => generator = new System.Random(seed);

		// max is excluded.
		public static int Range(int min, int max) => generator.Next(min, max);

		// max is included.
		public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 0x1000000;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics {
		// The nearest box collider that the ray enters; one that holds the ray's origin is not met.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			// Only box colliders are met and their rotation is left out, whereas Unity's raycast
			// meets colliders of every shape as they are rotated.
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider))) {
				Vector3 c = box.transform.position, s = box.transform.localScale;
				float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
				float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] centre = { c.x, c.y, c.z };
				float[] half = { box.size.x * s.x / 2, box.size.y * s.y / 2, box.size.z * s.z / 2 };
				float enter = float.MinValue, exit = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float low = centre[i] - half[i] - origin[i], high = centre[i] + half[i] - origin[i];
					if (direction[i] == 0) {
						if (low > 0 || high < 0) exit = float.MinValue;
						continue;
					}
					enter = Math.Max(enter, Math.Min(low / direction[i], high / direction[i]));
					exit = Math.Min(exit, Math.Max(low / direction[i], high / direction[i]));
				}
				if (enter >= 0 && enter <= exit && enter < nearest) {
					nearest = enter;
					hit.collider = box;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public static class GUI {
		public static Color color;

		// True in the frame whose click lies inside the rect.
		public static bool Button(Rect position, string text) {
			return Input.clicked && Input.clickX >= position.x && Input.clickX < position.x + position.width
				&& Input.clickY >= position.y && Input.clickY < position.y + position.height;
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool clicked;
		internal static float clickX, clickY;
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
	}

	public static class Screen {
		public static int width { get; private set; } = 1179;
		public static int height { get; private set; } = 664;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application {
		internal static string levelAsked;

		public static event Action quitting;

		public static void LoadLevel(string name) => levelAsked = name;

		/// <summary>
		/// Raises quitting and nothing more, so the process runs on, whereas a built Unity player
		/// closes.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	// The host's side of the engine's frame loop: input for the next frame, and the frame itself.
	public static class PlayerLoop {
		static int frame;

		public static void Click(float x, float y) {
			Input.clicked = true;
			Input.clickX = x;
			Input.clickY = y;
		}

		public static void KeyDown(KeyCode key) => Input.pressed.Add(key);

		// Runs one frame and gives the level that a script asked for in it, or null. A level that
		// was asked for takes the scene's objects with it.
		public static string RunFrame() {
			Time.time = frame++ * 0.02f;
			foreach (MonoBehaviour b in Scripts().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			// FixedUpdate runs exactly once each frame here, where Unity runs it as often as its
			// fixed timestep asks, possibly not at all in a frame.
			foreach (string callback in new[] { "FixedUpdate", "Update", "OnGUI" }) {
				foreach (MonoBehaviour b in Scripts().Where(b => b.started && b.enabled)) b.Call(callback);
			}
			Object.DestroyDoomed();
			Input.clicked = false;
			Input.pressed.Clear();
			string level = Application.levelAsked;
			Application.levelAsked = null;
			if (level != null) Clear();
			return level;
		}

		// Every object leaves the scene and the clock starts again at 0.
		public static void Reset() {
			Clear();
			frame = 0;
			Time.time = 0;
			Application.levelAsked = null;
			Input.clicked = false;
			Input.pressed.Clear();
		}

		static void Clear() {
			foreach (GameObject go in GameObject.live.ToList()) go.Remove();
		}

		static List<MonoBehaviour> Scripts() => GameObject.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
	}
}
