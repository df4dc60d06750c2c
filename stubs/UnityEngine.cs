// Stand-in for the Unity engine (UnityEngine): the members that the scripts call, and Player, a plain player loop for the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class HideInInspector : Attribute
	{
	}

	public enum KeyCode { Escape }

	public enum Color { white, black }

	public struct Quaternion
	{
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Time
	{
		public static float timeScale = 1, time;
		/// <summary>
		/// Fixed at 0.02 s a frame times timeScale, while Unity measures the real time each frame
		/// took.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Screen
	{
		public static int width = 480, height = 800;
	}

	public static class Input
	{
		public static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key) => pressed == key;
	}

	public static class Application
	{
		public static bool quitting;

		public static void Quit() => quitting = true;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Object
	{
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Clone(original, null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			// Awake and Start both run here at once, while Unity runs Start later, before the
			// clone's first Update.
			Player.Wake();
			return clone;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			foreach (Component c in original.components.Skip(1))
				clone.Add((Component)c.MemberwiseClone());
			foreach (Transform child in original.transform)
				Clone(child.gameObject, clone.transform);
			return clone;
		}

		/// <summary>
		/// Takes effect at once, while Unity destroys the object after the current frame's Update.
		/// </summary>
		public static void Destroy(GameObject g)
		{
			g.SetActive(false);
			g.transform.parent = null;
			GameObject.all.Remove(g);
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject>();

		public string name, tag;
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour script)
				Player.scripts.Add(script);
			return c;
		}

		public void SendMessage(string method, object value)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				script.Call(method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => GetComponent<Collider>();
		public string name => gameObject.name;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform up;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position
		{
			get => up == null ? localPosition : up.position + localPosition;
			// Only offsets add up along parents; rotation and scale, which Unity applies, are
			// ignored.
			set => localPosition = up == null ? value : value - up.position;
		}

		public Transform parent
		{
			get => up;
			set
			{
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
	}

	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;

		internal bool Touches(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Component
	{
		public static Camera main;
		public float orthographicSize;

		float unit => orthographicSize * 2 / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) => transform.position + new Vector3((screen.x - Screen.width / 2f) * unit, (screen.y - Screen.height / 2f) * unit, screen.z);
	}

	public class MonoBehaviour : Component
	{
		internal int state;

		internal void Call(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Player.routines.Add((this, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		public void StopAllCoroutines() => Player.routines.RemoveAll(r => r.owner == this);
	}

	// One frame a Step: Awake and Start of new scripts, FixedUpdate, physics, Update, coroutines.
	public static class Player
	{
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Reset()
		{
			GameObject.all.Clear();
			scripts.Clear();
			routines.Clear();
			touching.Clear();
			Time.timeScale = 1;
			Application.quitting = false;
		}

		static void Run(string method, int state, int next)
		{
			foreach (MonoBehaviour script in scripts.ToList())
				if (script.state == state && script.gameObject.activeInHierarchy)
				{
					script.state = next;
					script.Call(method);
				}
		}

		public static void Wake()
		{
			Run("Awake", 0, 1);
			Run("Start", 1, 2);
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			Wake();
			// FixedUpdate runs once per frame here; Unity may run it several times or not at all
			// in a frame, at a fixed step.
			Run("FixedUpdate", 2, 2);
			List<Collider> boxes = GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
			foreach (Collider a in boxes)
				if (a.rigidbody != null)
					a.transform.position += a.rigidbody.velocity * Time.deltaTime;
			foreach (Collider a in boxes)
				foreach (Collider b in boxes)
					if (a != b && a.rigidbody != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					{
						if (!a.Touches(b))
							touching.Remove((a, b));
						else if (touching.Add((a, b)))
						{
							bool trigger = a.isTrigger || b.isTrigger;
							// A message goes only to an object that has a Rigidbody, and only on
							// entering; Unity also tells a trigger without one and sends Stay and
							// Exit messages.
							a.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { gameObject = b.gameObject });
						}
					}
			Run("Update", 2, 2);
			foreach ((MonoBehaviour owner, IEnumerator routine, float until) r in routines.ToList())
				if (r.until < Time.time && r.owner.gameObject.activeInHierarchy && routines.Remove(r))
					r.owner.StartCoroutine(r.routine);
			Input.pressed = null;
		}
	}
}
