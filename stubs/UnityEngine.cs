// Plain stand-in for the Unity engine, which cannot run here: only the members that the game's
// scripts call, plus Engine, the host's side (the scene, touches and the player loop) that the
// example and the tests play. No rendering, physics simulation, hierarchy or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class HideInInspector : Attribute {}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only null is false here, unlike Unity, where a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, unlike Unity's PlayerPrefs, which are saved and outlive the
		/// process.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		static T Get<T> (string key, T none) { return prefs.TryGetValue (key, out object v) && v is T t ? t : none; }
		public static int GetInt (string key) { return Get (key, 0); }
		public static float GetFloat (string key) { return Get (key, 0f); }
		public static string GetString (string key) { return Get (key, ""); }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Mathf
	{
		public static float LerpAngle (float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 540) % 360 - 180;
			return a + delta * Math.Clamp (t, 0, 1);
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>
		/// The stub leaves Awake and Start to the next Engine.Frame, unlike Unity, which calls
		/// Awake as soon as a component is added to an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default (T);
		}

		public static GameObject Find (string name) { return Engine.scene.Find (g => g.activeSelf && g.name == name); }

		public void SendMessage (string method, object value)
		{
			foreach (Component c in components.ToArray ())
				c.GetType ().GetMethod (method, Engine.Flags)?.Invoke (c, new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 angles;

		static float Wrap (float a) { a %= 360; return a < 0 ? (a + 360) % 360 : a; }
		/// <summary>
		/// Each axis is stored as set and wrapped into 0 to 360. Unity keeps a rotation instead, so
		/// it can hand back a different triple for the same pose, for instance when x was set above
		/// 90.
		/// </summary>
		public Vector3 localEulerAngles { get { return new Vector3 (Wrap (angles.x), Wrap (angles.y), Wrap (angles.z)); } set { angles = value; } }
		public Vector3 eulerAngles { get { return localEulerAngles; } }

		public void Rotate (Vector3 eulers) { angles += eulers; }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		// Moves along the transform's own axes: turned about z, then x, then y.
		public void Translate (float x, float y, float z)
		{
			double r = Math.PI / 180, ax = angles.x * r, ay = angles.y * r, az = angles.z * r;
			double x1 = x * Math.Cos (az) - y * Math.Sin (az), y1 = x * Math.Sin (az) + y * Math.Cos (az);
			double y2 = y1 * Math.Cos (ax) - z * Math.Sin (ax), z2 = y1 * Math.Sin (ax) + z * Math.Cos (ax);
			position += new Vector3 ((float)(x1 * Math.Cos (ay) + z2 * Math.Sin (ay)), (float)y2, (float)(z2 * Math.Cos (ay) - x1 * Math.Sin (ay)));
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			angles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class MonoBehaviour : Component
	{
		internal class Routine { public string name; public IEnumerator body; public float resumeAt; }

		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine> ();

		public void StartCoroutine (string method)
		{
			Routine r = new Routine { name = method, body = (IEnumerator)GetType ().GetMethod (method, Engine.Flags).Invoke (this, null) };
			routines.Add (r);
			Step (r);
		}

		public void StopCoroutine (string method) { routines.RemoveAll (r => r.name == method); }

		internal void Step (Routine r)
		{
			if (r.body.MoveNext ())
				r.resumeAt = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			else
				routines.Remove (r);
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		// The current scene ends: its objects leave the player loop and Find.
		public static void LoadLevel (string name)
		{
			// The scene is cleared at once here, whereas Unity finishes the switch only after the
			// current frame.
			Engine.scene.Clear ();
			loadedLevelName = name;
			Debug.Log ("Load level " + name);
		}

		public static void OpenURL (string url) { Debug.Log ("Open " + url); }
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	// A box of the given size at its transform's position.
	public class Collider : Component
	{
		public Vector3 size;
	}

	public class Camera : Component
	{
		// The screen maps one to one onto the world's x and y, looking along z.
		public Ray ScreenPointToRay (Vector3 point)
		{
			return new Ray { origin = new Vector3 (point.x, point.y, transform.position.z) };
		}
	}

	public static class Physics
	{
		// Every ray here looks along z: the nearest collider of an active object that it crosses.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			foreach (GameObject g in Engine.scene)
			{
				Collider c = g.GetComponent<Collider> ();
				if (!g.activeSelf || !c)
					continue;
				Vector3 d = c.transform.position - ray.origin;
				if (Math.Abs (d.x) <= c.size.x / 2 && Math.Abs (d.y) <= c.size.y / 2 && d.z + c.size.z / 2 >= 0
					&& (!hit.collider || c.transform.position.z < hit.collider.transform.position.z))
					hit.collider = c;
			}
			return hit.collider;
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
			Debug.Log ("Play " + clip?.name);
		}
	}

	// The host's side, not Unity's: the scene's objects and the player loop.
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public static List<GameObject> scene = new List<GameObject> ();

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			foreach (GameObject g in scene.ToArray ())
				if (g.activeSelf && scene.Contains (g))
					foreach (Component c in g.components.ToArray ())
						if (c is MonoBehaviour b)
							yield return b;
		}

		static void Call (MonoBehaviour b, string method) { b.GetType ().GetMethod (method, Flags)?.Invoke (b, null); }

		// One frame of the given length, in Unity's order.
		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.awoken && (b.awoken = true))
					Call (b, "Awake");
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.started && (b.started = true))
					Call (b, "Start");
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "Update");
			foreach (MonoBehaviour b in Behaviours ())
				foreach (MonoBehaviour.Routine r in b.routines.ToArray ())
					if (b.routines.Contains (r) && r.resumeAt <= Time.time)
						b.Step (r);
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "LateUpdate");
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
