// A plain stand-in for the Unity engine, holding the members that the game's scripts call.
// What Unity keeps inside (the scene, this frame's input, what GUI drew) is public and static for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public class Object {
		public string name;
		public static HashSet<Object> kept = new HashSet<Object>();

		/// <summary>
		/// Unlike Unity, this copies only the object's own components, not its children, ignores
		/// the rotation, and gives each copy a shallow member copy; only renderers get their own
		/// material and positions.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var from = original as GameObject ?? ((Component)original).gameObject;
			var copy = new GameObject(from.name + "(Clone)");
			foreach (var c in from.components) if (!(c is Transform)) {
				var c2 = (Component)c.Copy();
				c2.gameObject = copy;
				copy.components.Add(c2);
			}
			copy.transform.position = position;
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}
		/// <summary>
		/// Unity defers destruction to the end of the frame and also destroys children; here the
		/// object leaves the scene list at once and its children stay. A component argument fails
		/// the cast, which Unity accepts.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject.scene.Remove((GameObject)obj);
			((GameObject)obj).transform.parent = null;
		}
		public static void DontDestroyOnLoad (Object obj) { kept.Add(obj); }
		internal virtual Object Copy () { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public bool active = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			scene.Add(this);
		}
		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		/// <summary>
		/// Unlike Unity, which returns only active objects, this ignores active.
		/// </summary>
		public static GameObject Find (string name) { return scene.Find(o => o.name == name); }
		public Component GetComponent (Type type) { return components.Find(type.IsInstanceOfType); }
		public Component GetComponent (string type) { return components.Find(c => c.GetType().Name == type); }
		public Component[] GetComponentsInChildren (Type type) {
			return components.Where(type.IsInstanceOfType)
				.Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren(type))).ToArray();
		}
		public void BroadcastMessage (string methodName) {
			foreach (var c in GetComponentsInChildren(typeof(MonoBehaviour)))
				c.GetType().GetMethod(methodName)?.Invoke(c, null);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
	}

	public class Transform : Component {
		public Vector3 position, forward;
		public List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Transform parent {
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		/// <summary>
		/// Unity rotates the transform; this only sets forward to the unnormalised difference.
		/// </summary>
		public void LookAt (Transform target) { forward = target.position - position; }
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Unity resumes a coroutine across frames; this runs it to the end at once, so a yielded
		/// WWW is already finished.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { while (routine.MoveNext()) { } }
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		public Vector2 mainTextureOffset;
	}
	public class Renderer : Component {
		public Material material = new Material();
		internal override Object Copy () {
			var r = (Renderer)base.Copy();
			r.material = (Material)material.Copy();
			return r;
		}
	}
	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
		internal override Object Copy () {
			var l = (LineRenderer)base.Copy();
			l.positions = (Vector3[])positions.Clone();
			return l;
		}
	}

	public class AudioClip : Object { }
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}
	public struct Quaternion { public static Quaternion identity; }
	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) : this(r, g, b, 1) { }
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf {
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
	}
	public static class Random {
		static System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
	}
	public static class Time { public static float timeScale = 1, time; }
	public static class Screen { public static int width = 1280, height = 720; }

	public enum KeyCode { Escape, Return, Menu }
	public static class Input {
		// The keys the host presses in this frame.
		public static List<string> keys = new List<string>();
		public static bool GetKey (string name) { return keys.Contains(name); }
		public static bool GetKeyDown (string name) { return GetKey(name); }
		public static bool GetKey (KeyCode key) { return keys.Contains(key.ToString().ToLower()); }
		public static bool GetKeyDown (KeyCode key) { return GetKey(key); }
	}

	public class GUISkin : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture {
		int width, height;
		Color[] pixels;
		public Texture2D (int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		// Past its edges the texture repeats, as Unity's default wrap mode does.
		int Index (int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		public void SetPixel (int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color GetPixel (int x, int y) { return pixels[Index(x, y)]; }
	}

	public class Event {
		public static Event current = new Event();
		public Vector2 mousePosition;
	}
	public static class GUI {
		public static GUISkin skin;
		// click: a click at Event.current.mousePosition in this frame, not yet taken by a button.
		public static bool click;
		public static string typed = "";
		public static List<(Rect rect, string text)> drawn = new List<(Rect rect, string text)>();

		public static void Label (Rect position, string text) { drawn.Add((position, text)); }
		public static void Label (Rect position, string text, string style) { Label(position, text); }
		public static bool Button (Rect position, string text) {
			drawn.Add((position, text));
			if (!click || !position.Contains(Event.current.mousePosition)) return false;
			click = false;
			return true;
		}
		public static bool RepeatButton (Rect position, Texture image) { return Button(position, image.name); }
		public static string TextField (Rect position, string text, int maxLength) {
			text += typed;
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			Label(position, text);
			return text;
		}
	}

	// Kept in a file in the working folder, read and written at each call.
	public static class PlayerPrefs {
		public static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> Load () {
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}
		static void Save (Dictionary<string, string> prefs) { File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value)); }
		public static void SetString (string key, string value) { var prefs = Load(); prefs[key] = value; Save(prefs); }
		public static string GetString (string key) { return Load().GetValueOrDefault(key, ""); }
		public static void SetFloat (string key, float value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat (string key) { var value = GetString(key); return value == "" ? 0 : float.Parse(value, CultureInfo.InvariantCulture); }
		public static void SetInt (string key, int value) { SetFloat(key, value); }
		public static int GetInt (string key) { return (int)GetFloat(key); }
		public static void DeleteKey (string key) { var prefs = Load(); prefs.Remove(key); Save(prefs); }
	}

	public static class Application {
		// Unity loads a level at the end of the frame: the host reads levelToLoad then.
		public static string levelToLoad, url;
		public static void LoadLevel (string name) { levelToLoad = name; }
		// No browser here: the address is printed and kept.
		public static void OpenURL (string url) { Console.WriteLine("open " + url); Application.url = url; }
	}

	public class WWW {
		public string text, error;
		/// <summary>
		/// Unlike Unity's WWW, the request here blocks inside the constructor until it ends.
		/// </summary>
		public WWW (string url) {
			try { text = new HttpClient().GetStringAsync(url).Result; }
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
	}
}
