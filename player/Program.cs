/*
 * The player: the host program that the engine would be. It registers the levels, starts at the
 * level given as its argument (default 1, the menu) and runs frames as the typed commands ask,
 * one a line on standard input:
 *   wait S                 run S seconds of game time
 *   key K[+K...] [S]       hold the keys for S seconds (one frame when S is left out), then release
 *   mouse X Y              move the mouse to pixel X, Y (0, 0 at the bottom left) over one frame
 *   click [NAME]           press and release mouse button 0, over the object NAME if one is named
 *   send NAME MESSAGE      SendMessage to the object NAME
 *   look [NAME]            the scene (or NAME and its children) as text
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float Step = 0.02f;

	public static void Main (string[] args)
	{
		Levels.Register ();
		Application.Boot (args.Length > 0 ? int.Parse (args[0]) : 1);
		string line;
		while ((line = Console.ReadLine ()) != null) Command (line);
	}

	static void Frames (float seconds)
	{
		for (int i = Math.Max (1, (int)Math.Round (seconds / Step)); i > 0; i--) Application.RunFrame ();
	}

	// The number in word i of the command; false when the word is missing or not a number.
	static bool Number (string[] w, int i, out float n) { n = 0; return i < w.Length && float.TryParse (w[i], CultureInfo.InvariantCulture, out n); }

	public static void Command (string line)
	{
		string[] w = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith ("#")) return;
		// A name may hold spaces ("Main Camera"): it is the rest of the line, or for send all
		// but the last word.
		string name = string.Join (" ", w, 1, Math.Max (0, w.Length - (w[0] == "send" ? 2 : 1)));
		GameObject target = w[0] == "click" || w[0] == "send" || w[0] == "look" ? Find (name) : null;
		float s = Step, y;
		switch (w[0]) {
		case "wait":
			if (!Number (w, 1, out s)) break;
			Frames (s);
			return;
		case "key":
			if (w.Length < 2 || w.Length > 2 && !Number (w, 2, out s)) break;
			string[] keys = w[1].Split ('+');
			foreach (string k in keys) Input.SetKey (k, true);
			Frames (s);
			foreach (string k in keys) Input.SetKey (k, false);
			Application.RunFrame ();
			return;
		case "mouse":
			if (!Number (w, 1, out s) || !Number (w, 2, out y)) break;
			Input.SetMousePosition (s, y);
			Application.RunFrame ();
			return;
		case "click":
			if (w.Length > 1 && !target) break;
			if (target) Input.SetMouseOver (target);
			Input.SetMouseButton (true);
			Application.RunFrame ();
			Input.SetMouseButton (false);
			Application.RunFrame ();
			return;
		case "send":
			if (!target || w.Length < 3) break;
			target.SendMessage (w[w.Length - 1]);
			return;
		case "look":
			if (w.Length > 1 && !target) break;
			Console.WriteLine ("level " + Application.loadedLevel + "  time " + Time.time.ToString ("0.00", CultureInfo.InvariantCulture) + "  timeScale " + Time.timeScale
				+ "  fog " + RenderSettings.fogEndDistance + "  sound " + (AudioListener.pause || AudioListener.volume == 0 ? "muted" : "on")
				+ "  screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
			foreach (GameObject go in target ? new GameObject[] { target } : Application.SceneRoots ()) Look (go.transform, "");
			return;
		}
		Console.WriteLine ("? " + line.Trim () + "  (commands: wait S, key K[+K...] [S], mouse X Y, click [NAME], send NAME MESSAGE, look [NAME]; NAME must be in the scene)");
	}

	// Objects by name, active or not, as they stand in the scene.
	static GameObject Find (string name)
	{
		foreach (GameObject root in Application.SceneRoots ()) {
			Transform t = Find (root.transform, name);
			if (t) return t.gameObject;
		}
		return null;
	}

	static Transform Find (Transform t, string name)
	{
		if (t.name == name) return t;
		for (int i = 0; i < t.GetChildCount (); i++) {
			Transform found = Find (t.GetChild (i), name);
			if (found) return found;
		}
		return null;
	}

	static void Look (Transform t, string indent)
	{
		GameObject go = t.gameObject;
		string s = indent + go.name + (go.active ? "" : " (inactive)") + (go.renderer && !go.renderer.enabled ? " (hidden)" : "")
			+ " at " + t.position + " turned " + t.rotation.eulerAngles + (t.localScale.x != 1 ? " scale " + t.localScale : "");
		if (go.renderer) {
			Material m = go.renderer.material;
			if (m.mainTexture) s += " texture " + m.mainTexture.name;
			if (m.color.r != 1 || m.color.g != 1 || m.color.b != 1 || m.color.a != 1) s += " color " + m.color;
		}
		TextMesh mesh = (TextMesh)go.GetComponent (typeof(TextMesh));
		if (mesh) s += " text \"" + mesh.text + "\"";
		GUIText gui = (GUIText)go.GetComponent (typeof(GUIText));
		if (gui) s += " text \"" + gui.text + "\"";
		if (go.GetComponent (typeof(Light))) s += " light";
		if (go.animation && go.animation.isPlaying) s += " animation playing";
		Car car = (Car)go.GetComponent (typeof(Car));
		if (car) s += " lap " + car.pCurLap + " point " + car.pCurPathNum + " health " + car.health;
		Console.WriteLine (s);
		for (int i = 0; i < t.GetChildCount (); i++) Look (t.GetChild (i), indent + "  ");
	}
}
