/*
 * Stand-in for the Unity engine (not the engine itself): the built-in components and assets that
 * the scripts use. Sound is printed ("sound <clip>"), the stand-in for a loudspeaker; art is a
 * name alone.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce (Vector3 force) { velocity = velocity + force / mass * Time.fixedDeltaTime; }
	}

	// Every collider is a sphere of this radius about its object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;

		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;

		public Material material { get { return mat ?? (mat = new Material ()); } set { mat = value; } }

		internal override void Remap (Dictionary<Object, Object> map)
		{
			base.Remap (map);
			if (mat != null) mat = (Material)mat.ShallowCopy ();
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>
		/// Play sets isPlaying and only Stop clears it. Unity, by contrast, clears it once a clip
		/// that doesn't loop comes to its end.
		/// </summary>
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
			AudioListener.Sound (clip, "");
		}

		public void Stop () { isPlaying = false; }

		public void PlayOneShot (AudioClip clip) { AudioListener.Sound (clip, ""); }

		public void PlayOneShot (AudioClip clip, float volumeScale) { AudioListener.Sound (clip, " " + volumeScale.ToString ("0.00", System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;

		internal static void Sound (AudioClip clip, string volumeNote)
		{
			if (clip != null && !pause && volume != 0) Debug.Log ("sound " + clip.name + volumeNote);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					Camera cam = (Camera)go.GetComponent (typeof(Camera));
					if (cam && cam.enabled) return cam;
				}
				return null;
			}
		}

		// A ray from the camera through the pixel, with a vertical field of view of 60 degrees.
		public Ray ScreenPointToRay (Vector3 position)
		{
			// This stub always uses 60 degrees. Unity takes the camera's fieldOfView instead.
			float h = (float)Math.Tan (30 * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * h;
			return new Ray (transform.position, transform.rotation * new Vector3 (x, y, 1));
		}
	}

	public class Light : Behaviour { }

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public void Play () { isPlaying = true; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Terrain : Component
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType (typeof(Terrain)); } }
	}

	// The splat maps, indexed [z, x, texture] as in the engine.
	public class TerrainData : Object
	{
		public Vector3 size;
		float[,,] maps = new float[0, 0, 0];

		public int alphamapWidth { get { return maps.GetLength (1); } }
		public int alphamapHeight { get { return maps.GetLength (0); } }

		public float[,,] GetAlphamaps (int x, int y, int width, int height)
		{
			float[,,] result = new float[height, width, maps.GetLength (2)];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int n = 0; n < maps.GetLength (2); n++)
						result[j, i, n] = maps[y + j, x + i, n];
			return result;
		}

		/// <summary>
		/// This stub grows its maps to hold the whole block, keeps the old weights and fills new
		/// cells with zero. In Unity the alphamap resolution is set on the terrain data instead.
		/// </summary>
		public void SetAlphamaps (int x, int y, float[,,] map)
		{
			float[,,] grown = new float[Math.Max (alphamapHeight, y + map.GetLength (0)), Math.Max (alphamapWidth, x + map.GetLength (1)), Math.Max (maps.GetLength (2), map.GetLength (2))];
			for (int j = 0; j < grown.GetLength (0); j++)
				for (int i = 0; i < grown.GetLength (1); i++)
					for (int n = 0; n < grown.GetLength (2); n++) {
						bool inMap = j >= y && i >= x && j - y < map.GetLength (0) && i - x < map.GetLength (1) && n < map.GetLength (2);
						bool inOld = j < alphamapHeight && i < alphamapWidth && n < maps.GetLength (2);
						grown[j, i, n] = inMap ? map[j - y, i - x, n] : inOld ? maps[j, i, n] : 0;
					}
			maps = grown;
		}
	}

	public static class RenderSettings
	{
		public static float fogEndDistance = 300;
	}
}
