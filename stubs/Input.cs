/*
 * Stand-in for the Unity engine (not the engine itself): keyboard and mouse state, set by the
 * host (the player program) between frames and read by the scripts. A press or a release shows
 * in GetKeyDown or GetKeyUp for the one frame after it. The mouse over a named object sends
 * OnMouseEnter, OnMouseDown, OnMouseUp and OnMouseExit as the engine does.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { M, P }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string> (), now = new HashSet<string> (), before = new HashSet<string> ();
		static bool button, buttonNow, buttonBefore;
		static Vector3 mouse, mouseNow, mouseBefore;
		static GameObject over, overNow, pressedOn;

		public static bool anyKey { get { return now.Count > 0 || buttonNow; } }
		public static Vector3 mousePosition { get { return mouseNow; } }

		public static bool GetKey (string name) { return now.Contains (name); }
		public static bool GetKeyDown (string name) { return now.Contains (name) && !before.Contains (name); }
		public static bool GetKeyUp (string name) { return !now.Contains (name) && before.Contains (name); }
		public static bool GetKeyDown (KeyCode key) { return GetKeyDown (key.ToString ().ToLower ()); }
		public static bool GetMouseButtonDown (int b) { return b == 0 && buttonNow && !buttonBefore; }
		public static bool GetMouseButtonUp (int b) { return b == 0 && !buttonNow && buttonBefore; }

		// The arrow keys and a/d, w/s give -1, 0 or 1; the mouse axes its movement in the frame,
		// at the engine's usual sensitivity of 0.1 per pixel.
		public static float GetAxis (string axis)
		{
			switch (axis) {
			case "Horizontal": return Pressed ("right", "d") - Pressed ("left", "a");
			case "Vertical": return Pressed ("up", "w") - Pressed ("down", "s");
			case "Mouse X": return (mouseNow.x - mouseBefore.x) * 0.1f;
			case "Mouse Y": return (mouseNow.y - mouseBefore.y) * 0.1f;
			}
			return 0;
		}

		static int Pressed (string key, string other) { return GetKey (key) || GetKey (other) ? 1 : 0; }

		public static void SetKey (string name, bool down)
		{
			if (down) held.Add (name);
			else held.Remove (name);
		}

		public static void SetMouseButton (bool down) { button = down; }

		// Moves the mouse to the pixel, off any object.
		public static void SetMousePosition (float x, float y)
		{
			mouse = new Vector3 (x, y, 0);
			over = null;
		}

		public static void SetMouseOver (GameObject go) { over = go; }

		// A new level forgets the objects under the mouse; a fresh start forgets the keys too.
		internal static void Clear (bool keys)
		{
			over = overNow = pressedOn = null;
			if (!keys) return;
			held.Clear ();
			now.Clear ();
			before.Clear ();
			button = buttonNow = buttonBefore = false;
			mouse = mouseNow = mouseBefore = Vector3.zero;
		}

		internal static void NextFrame ()
		{
			before = now;
			now = new HashSet<string> (held);
			buttonBefore = buttonNow;
			buttonNow = button;
			mouseBefore = mouseNow;
			mouseNow = mouse;
		}

		internal static void MouseEvents ()
		{
			if (over != overNow) {
				if (overNow) Scene.Send (overNow, "OnMouseExit", null);
				overNow = over;
				if (over) Scene.Send (over, "OnMouseEnter", null);
			}
			if (GetMouseButtonDown (0) && overNow) {
				pressedOn = overNow;
				Scene.Send (overNow, "OnMouseDown", null);
			}
			if (GetMouseButtonUp (0) && pressedOn) {
				Scene.Send (pressedOn, "OnMouseUp", null);
				pressedOn = null;
			}
		}
	}
}
