/*
 * Stand-in for the Unity engine (not the engine itself): the application, as a web player whose
 * levels stream in (level n complete n seconds after the start), the screen, and PlayerPrefs kept
 * in a file. The host (the player program) registers one builder per level, boots a level and
 * runs frames; what has no page or monitor around it is printed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		static int pending = -1;

		public static int loadedLevel { get; internal set; }

		public static void RegisterLevel (int index, Action build) { levels[index] = build; }

		// A fresh start of the player at the level: time, sound, screen and input as at launch.
		public static void Boot (int level)
		{
			Time.now = Time.frames = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Screen.width = 1920;
			Screen.height = 1080;
			Screen.fullScreen = false;
			Input.Clear (true);
			pending = level;
			LoadPending ();
		}

		public static void RunFrame () { Scene.Frame (); }

		// Takes the object and its children out of the scene, to be copied in by Instantiate.
		public static void MakePrefab (GameObject go) { Scene.Remove (go); }

		// The scene's top objects, active or not, in the order they were made: the host's view.
		public static GameObject[] SceneRoots () { return Scene.objects.FindAll (go => go.transform.parent == null).ToArray (); }

		public static void LoadLevel (int index) { pending = index; }

		internal static void LoadPending ()
		{
			int level = pending;
			pending = -1;
			if (level < 0) return;
			if (levels.ContainsKey (level)) Scene.Load (level, levels[level]);
			else Debug.Log ("Level " + level + " couldn't be loaded");
		}

		public static float GetStreamProgressForLevel (int level)
		{
			return level <= 0 ? 1 : Mathf.Clamp01 ((float)(Time.frames * 0.02 / level));
		}

		public static bool CanStreamedLevelBeLoaded (int level) { return GetStreamProgressForLevel (level) >= 1; }

		public static void ExternalEval (string script) { Debug.Log ("ExternalEval " + script); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; internal set; }

		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			Debug.Log ("Screen.SetResolution " + width + " x " + height + (fullscreen ? " full screen" : " windowed"));
		}
	}

	// Kept in a file, so that the next start reads them; UNITY_PLAYERPREFS names another file.
	public static class PlayerPrefs
	{
		static string file {
			get {
				return Environment.GetEnvironmentVariable ("UNITY_PLAYERPREFS")
					?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".unity-standin", "PlayerPrefs.txt");
			}
		}

		static Dictionary<string, int> Read ()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int> ();
			if (File.Exists (file))
				foreach (string line in File.ReadAllLines (file)) {
					int eq = line.LastIndexOf ('=');
					if (eq > 0) prefs[line.Substring (0, eq)] = int.Parse (line.Substring (eq + 1));
				}
			return prefs;
		}

		public static int GetInt (string key)
		{
			int value;
			return Read ().TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Dictionary<string, int> prefs = Read ();
			prefs[key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (file)));
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, int> kv in prefs) lines.Add (kv.Key + "=" + kv.Value);
			File.WriteAllLines (file, lines);
		}
	}
}
