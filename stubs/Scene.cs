/*
 * Stand-in for the Unity engine (not the engine itself): the loaded scene and its frame loop.
 * A frame is one fixed 0.02 s step: Start where due, FixedUpdate and physics (not while
 * Time.timeScale is 0), mouse events, Update, coroutines, then delayed Destroys and a pending
 * LoadLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static bool building;
		internal static int frame;
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]> ();

		internal static void Add (GameObject go)
		{
			go.inScene = true;
			objects.Add (go);
			foreach (Transform child in go.transform.children) Add (child.gameObject);
		}

		internal static void Remove (GameObject go)
		{
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform.children) Remove (child.gameObject);
		}

		internal static List<GameObject> Active () { return objects.FindAll (go => go.active); }

		// The level's objects go, the builder makes the new ones, then every component wakes.
		internal static void Load (int level, Action build)
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear ();
			coroutines.Clear ();
			destroys.Clear ();
			Physics.Clear ();
			Input.Clear (false);
			Application.loadedLevel = level;
			RenderSettings.fogEndDistance = 300;
			building = true;
			try {
				build ();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.ToArray ()) Wake (go);
		}

		internal static void Wake (GameObject go)
		{
			if (go.active)
				foreach (Component c in go.components.ToArray ())
					if (!c.awoken) Awake (c);
			foreach (Transform child in go.transform.children.ToArray ()) Wake (child.gameObject);
		}

		// UnityScript-born classes use Main as they would Awake.
		internal static void Awake (Component c)
		{
			c.awoken = true;
			if (!(c is MonoBehaviour)) return;
			Call ((MonoBehaviour)c, "Awake", null, false);
			Call ((MonoBehaviour)c, "Main", null, false);
		}

		// The components of that type on the active objects, in scene order.
		internal static List<Component> Components (Type type)
		{
			List<Component> list = new List<Component> ();
			foreach (GameObject go in Active ())
				list.AddRange (go.components.FindAll (c => type.IsInstanceOfType (c)));
			return list;
		}

		static void Pass (string method)
		{
			foreach (MonoBehaviour b in Components (typeof(MonoBehaviour))) {
				if (b.destroyed || !b.go.active || !b.go.inScene) continue;
				if (!b.awoken) Awake (b);
				if (!b.enabled) continue;
				if (!b.started) {
					b.started = true;
					Call (b, "Start", null, false);
				}
				if (method != null && b.enabled && !b.destroyed) Call (b, method, null, false);
			}
		}

		internal static void Frame ()
		{
			frame++;
			Time.Advance ();
			Input.NextFrame ();
			Pass (null);
			if (Time.timeScale > 0) {
				Pass ("FixedUpdate");
				Physics.Step ();
			}
			Input.MouseEvents ();
			Pass ("Update");
			// A coroutine whose object is inactive only pauses and goes on once the object is
			// active again, whereas the engine stops an object's coroutines when it is
			// deactivated.
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.owner.destroyed) coroutines.Remove (c);
				else if (c.owner.go.active && c.lastFrame != frame && Time.now + 1e-6 >= c.resumeAt) Step (c);
			}
			foreach (KeyValuePair<Object, double> d in destroys.ToArray ())
				if (Time.now + 1e-6 >= d.Value) {
					destroys.Remove (d);
					DestroyNow (d.Key);
				}
			Application.LoadPending ();
		}

		internal static void DestroyLater (Object obj, float t)
		{
			if (obj) destroys.Add (new KeyValuePair<Object, double> (obj, Time.now + t));
		}

		static void DestroyNow (Object obj)
		{
			if (!obj) return;
			obj.destroyed = true;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				foreach (Transform child in go.transform.children.ToArray ()) DestroyNow (child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.SetParent (null, false);
				Remove (go);
			} else if (obj is Component)
				((Component)obj).go.components.Remove ((Component)obj);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine ();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add (c);
			Step (c);
			return c;
		}

		// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
		static void Step (Coroutine c)
		{
			c.lastFrame = frame;
			bool more = false;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Report (e);
			}
			if (!more) {
				coroutines.Remove (c);
				return;
			}
			// Only WaitForSeconds delays; any other yielded value, a Coroutine included, resumes
			// on the next frame, where the engine waits for a yielded Coroutine to finish.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.resumeAt = Time.now + (w == null ? 0 : w.seconds);
		}

		// Every behaviour of the object with a method of that name; true when there was one.
		internal static bool Send (GameObject go, string method, object value)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour && Call ((MonoBehaviour)c, method, value, true)) found = true;
			return found;
		}

		static bool Call (MonoBehaviour b, string method, object value, bool withValue)
		{
			string key = b.GetType ().FullName + "." + method;
			MethodInfo[] found;
			if (!methods.TryGetValue (key, out found)) {
				found = Array.FindAll (b.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == method && m.GetParameters ().Length <= 1);
				methods[key] = found;
			}
			MethodInfo chosen = null;
			foreach (MethodInfo m in found) {
				ParameterInfo[] ps = m.GetParameters ();
				if (ps.Length == 0 && chosen == null) chosen = m;
				if (ps.Length == 1 && withValue && value != null && ps[0].ParameterType.IsInstanceOfType (value)) chosen = m;
			}
			if (chosen == null) return false;
			try {
				object result = chosen.Invoke (b, chosen.GetParameters ().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator) StartCoroutine (b, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
			return true;
		}

		// As the engine does, a script's exception is printed and the frame goes on.
		static void Report (Exception e)
		{
			string[] trace = (e.StackTrace ?? "").Split ('\n');
			// Only the exception's type, message and first stack line are printed, as an ordinary
			// log line, where the engine logs it as an error with its whole trace.
			Debug.Log (e.GetType ().Name + ": " + e.Message + " " + trace[0].Trim ());
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int lastFrame;
	}

	public static class Time
	{
		public static float timeScale = 1;
		internal static double now;
		internal static int frames;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
		/// <summary>
		/// Fixed at 0.02 s with no setter, where the engine lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }

		internal static void Advance ()
		{
			now += 0.02 * timeScale;
			frames++;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message == null ? "Null" : message.ToString ()); }
	}
}
