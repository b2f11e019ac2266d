/*
 * Stand-in for the Unity engine (not the engine itself): objects, game objects, components and
 * behaviours. A destroyed object compares equal to null, as in the engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && !this; }

		public override int GetHashCode () { return base.GetHashCode (); }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0); }

		public static void Destroy (Object obj, float t) { Scene.DestroyLater (obj, t); }

		public static Object FindObjectOfType (Type type)
		{
			List<Component> found = Scene.Components (type);
			return found.Count > 0 ? found[0] : null;
		}

		// Copies the original's object and its children with every component; references into the
		// original are pointed into the copy. The copy joins the scene and wakes at once.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = root.Copy (map);
			foreach (Object o in map.Values)
				if (o is Component) ((Component)o).Remap (map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Scene.Add (copy);
			Scene.Wake (copy);
			return map[original];
		}

		internal Object ShallowCopy () { return (Object)MemberwiseClone (); }
	}

	public enum PrimitiveType { Sphere }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool inScene;
		public string tag = "Untagged";
		/// <summary>
		/// A plain field: setting it sends no OnEnable or OnDisable and wakes nothing at once,
		/// where the engine's active does both.
		/// </summary>
		public bool active = true;
		Transform tf;

		public GameObject (string name)
		{
			this.name = name;
			tf = (Transform)AddComponent (typeof(Transform));
			Scene.Add (this);
		}

		GameObject () { }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tf; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent (typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent (typeof(Collider)); } }
		public Renderer renderer { get { return (Renderer)GetComponent (typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent (typeof(AudioSource)); } }
		public Animation animation { get { return (Animation)GetComponent (typeof(Animation)); } }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			if (inScene && !Scene.building && active) Scene.Awake (c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c)) return c;
			return null;
		}

		// Every behaviour with a method of that name gets the call; a method with no parameter is
		// called without the argument.
		public void SendMessage (string methodName, object value)
		{
			if (!Scene.Send (this, methodName, value))
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null); }

		public static GameObject Find (string name)
		{
			// Only whole names match, so a slash-separated path finds nothing here, unlike the
			// engine, which follows such a path down the hierarchy.
			foreach (GameObject go in Scene.Active ())
				if (go.name == name) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// A tag that is not defined gives an empty array here, and so null from
			// FindGameObjectWithTag, where the engine throws an exception.
			return Scene.Active ().FindAll (go => go.tag == tag).ToArray ();
		}

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject go = new GameObject (type.ToString ());
			go.AddComponent (typeof(Renderer));
			((Collider)go.AddComponent (typeof(Collider))).radius = 0.5f;
			return go;
		}

		internal GameObject Copy (Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject ();
			// The copy keeps the original's name unchanged, where the engine's Instantiate adds "
			// (Clone)" to the copied root's name.
			copy.name = name;
			copy.tag = tag;
			copy.active = active;
			map[this] = copy;
			foreach (Component c in components) {
				// Every field, private and unserialized ones included, is copied as it stands by a
				// member-wise clone, so lists and arrays are shared with the original, where the
				// engine builds the clone from serialized data.
				Component cc = (Component)c.ShallowCopy ();
				cc.go = copy;
				copy.components.Add (cc);
				map[c] = cc;
			}
			copy.tf = (Transform)map[tf];
			copy.tf.children = new List<Transform> ();
			copy.tf.p = null;
			foreach (Transform child in tf.children)
				child.gameObject.Copy (map).tf.SetParent (copy.tf, false);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }

		public Component GetComponent (Type type) { return go.GetComponent (type); }

		// After a copy, fields that pointed into the original point into the copy.
		internal virtual void Remap (Dictionary<Object, Object> map)
		{
			awoken = started = false;
			for (Type t = GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object v = f.GetValue (this) as Object;
					if (!ReferenceEquals (v, null) && map.ContainsKey (v)) f.SetValue (this, map[v]);
				}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return Scene.StartCoroutine (this, routine); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is ignored: adding a class marked with this attribute does not add the
		/// required component, unlike the engine.
		/// </summary>
		public RequireComponent (Type type) { }
	}
}
