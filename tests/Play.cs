/*
 * The tests play the game as the player program does: its level builders, its typed commands and
 * what the scripts print. The engine is one per process, so the tests run one at a time, each
 * with a PlayerPrefs file of its own.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();
	readonly string prefs = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs");

	protected Play ()
	{
		Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", prefs);
		Console.SetOut (output);
		Levels.Register ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		File.Delete (prefs);
	}

	protected string Printed { get { return output.ToString (); } }

	protected static void Do (params string[] commands)
	{
		foreach (string command in commands) Program.Command (command);
	}

	protected static GameObject Obj (string name) { return GameObject.Find (name); }

	protected static T Get<T> (string name) where T : Component { return (T)Obj (name).GetComponent (typeof(T)); }

	protected static Game game { get { return (Game)UnityEngine.Object.FindObjectOfType (typeof(Game)); } }

	// Through the title and the countdown: two key presses, then frames until race mode.
	protected static void ToRace ()
	{
		Do ("key space", "wait 0.5", "key space");
		while (game.mode != "race") Application.RunFrame ();
	}

	protected static void Race (int level)
	{
		Application.Boot (level);
		ToRace ();
	}

	// The cars stand where they are, out of the scripts' hands.
	protected static void Hold (params string[] cars)
	{
		foreach (string name in cars) {
			Car car = Get<Car> (name);
			car.enabled = false;
			car.rigidbody.velocity = Vector3.zero;
		}
	}

	// Places the car on each path point in turn, a frame each, as if it drove there.
	protected static void DriveThrough (Car car, int from, int to)
	{
		for (int i = from; i < to; i++) {
			car.transform.position = ((Point)Game.paths.points[i]).position;
			Application.RunFrame ();
		}
	}
}
