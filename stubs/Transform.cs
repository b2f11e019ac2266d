/*
 * Stand-in for the Unity engine (not the engine itself): the Transform, with local and world
 * position, rotation and scale under a parent.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> children = new List<Transform> ();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = new Vector3 (1, 1, 1);

		// Setting the parent keeps the world position and rotation, as in the engine.
		public Transform parent { get { return p; } set { SetParent (value, true); } }

		internal void SetParent (Transform newParent, bool keepWorld)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (p != null) p.children.Remove (this);
			p = newParent;
			if (p != null) p.children.Add (this);
			if (!keepWorld) return;
			position = pos;
			rotation = rot;
		}

		public Transform root { get { return p == null ? this : p.root; } }
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value.normalized; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return p == null ? localPos : p.TransformPoint (localPos); }
			set { localPos = p == null ? value : p.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return p == null ? localRot : p.rotation * localRot; }
			set { localRot = (p == null ? value : Quaternion.Inverse (p.rotation) * value).normalized; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 v = localPos + localRot * Vector3.Scale (localScl, point);
			return p == null ? v : p.TransformPoint (v);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 v = Quaternion.Inverse (localRot) * ((p == null ? point : p.InverseTransformPoint (point)) - localPos);
			return new Vector3 (v.x / localScl.x, v.y / localScl.y, v.z / localScl.z);
		}

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation (d);
		}

		public void Rotate (Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler (eulerAngles); }

		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		// The old API's turn about a local axis, by an angle in radians.
		public void RotateAroundLocal (Vector3 axis, float angle)
		{
			localRotation = localRot * Quaternion.AngleAxis (angle * Mathf.Rad2Deg, axis);
		}

		public Transform GetChild (int index) { return children[index]; }

		public int GetChildCount () { return children.Count; }

		/// <summary>
		/// Only a direct child with that exact name is found; the engine's lookup also accepts a
		/// slash-separated path to a deeper child.
		/// </summary>
		public Transform FindChild (string name) { return children.Find (c => c.name == name); }
	}
}
