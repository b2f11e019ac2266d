/*
 * The game's levels, as the engine would load them from its scene files: 0 the studio intro,
 * 1 the menu, 2 to 5 tracks 1 to 4. Each builder makes the objects in order, with the names, tags,
 * parents and inspector values that the scripts look up; art and sound are names alone.
 */
using System;
using UnityEngine;

public static class Levels
{
	public static void Register ()
	{
		Application.RegisterLevel (0, () => Splash (0));
		Application.RegisterLevel (1, () => Splash (1));
		for (int track = 1; track <= Game.totalTracks; track++) {
			int n = track;
			Application.RegisterLevel (n + Preload.offsetLevelNum, () => Track (n));
		}
	}

	/// <summary>
	/// Parents the object before it sets the local position, so the position is measured from the
	/// parent, or from the world when there is no parent. The rotation is reset to identity, and
	/// the components are added in the order given.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		foreach (Type t in components) go.AddComponent (t);
		return go;
	}

	/// <summary>
	/// Casts the result of the non-generic GetComponent. Every call in this class asks for a type
	/// that was added to that object just before, through Make or AddComponent.
	/// </summary>
	static T Get<T> (GameObject go) where T : Component { return (T)go.GetComponent (typeof(T)); }

	/// <summary>
	/// Each call makes a new object, so the many Art and Clip calls that pass the same name give
	/// separate assets that merely share that name.
	/// </summary>
	static Texture Art (string name) { return new Texture { name = name }; }

	static AudioClip Clip (string name) { return new AudioClip { name = name }; }

	// The intro (level 0) and the menu (level 1) share the camera, its Preload and the logos.
	static void Splash (int level)
	{
		// Level 0 puts the camera far back (z -60) and up 5 for the orbiting intro, and the menu
		// puts it 10 back at the origin. The MainCamera tag on the next line is what Camera.main
		// searches for.
		GameObject camera = Make ("Main Camera", null, level == 0 ? new Vector3 (0, 5, -60) : new Vector3 (0, 0, -10), typeof(Camera), typeof(Preload));
		camera.tag = "MainCamera";
		// Nothing here keeps a reference to progText, so only its name ties it to whatever uses
		// it.
		Make ("progText", null, Vector3.zero, typeof(GUIText));
		Preload preload = Get<Preload> (camera);
		// Tells the shared Preload script which of the two levels it is running in.
		preload.preloadLevelNum = level;
		preload.bgImg = Make ("bgImg", null, new Vector3 (0, 0, 5), typeof(Renderer));
		preload.logoBottom = Make ("logoBottom", null, new Vector3 (0, -3, 4), typeof(Renderer));
		preload.logoIntro = Make ("logoIntro", null, new Vector3 (0, 2, 4), typeof(Renderer));
		// The intro gets CamOrbit and returns here, so it has no buttons and no loading image.
		if (level == 0) {
			CamOrbit orbit = (CamOrbit)camera.AddComponent (typeof(CamOrbit));
			orbit.mars = Make ("mars", null, Vector3.zero, typeof(Renderer));
			orbit.flare = Make ("flare", null, new Vector3 (-20, 25, -20), typeof(Renderer), typeof(FlarePos));
			return;
		}
		// An empty parent for the three menu buttons, which sit at local heights 1, 0 and -1.
		Transform panel = Make ("panel", null, Vector3.zero).transform;
		// One component list serves all three panel buttons. The Fullscreen button below gets only
		// a renderer and a collider, with no AudioSource and no sounds.
		Type[] button = { typeof(Renderer), typeof(Collider), typeof(AudioSource) };
		splash_btn_NewGame newGame = (splash_btn_NewGame)Make ("NewGame", panel, new Vector3 (0, 1, 0), button).AddComponent (typeof(splash_btn_NewGame));
		newGame.btnTexture = Art ("btn_NewGame");
		newGame.btnTextureOV = Art ("btn_NewGame_over");
		newGame.soundhover = Clip ("hover");
		newGame.beep = Clip ("beep");
		splash_btn_Continue cont = (splash_btn_Continue)Make ("Continue", panel, new Vector3 (0, 0, 0), button).AddComponent (typeof(splash_btn_Continue));
		cont.btnTexture = Art ("btn_Continue");
		cont.btnTextureOV = Art ("btn_Continue_over");
		cont.snd_Hover = Clip ("hover");
		cont.snd_MouseUp = Clip ("beep");
		FullVersionButton (panel, new Vector3 (0, -1, 0));
		// The chained assignment gives both buttons the same loadingImg object, so whichever
		// button is clicked shows the one image.
		newGame.loadingImg = cont.loadingImg = Make ("loadingImg", null, new Vector3 (-2, 0, 0), typeof(Renderer));
		btn_fullscreen full = (btn_fullscreen)Make ("Fullscreen", null, new Vector3 (4, -2, 0), typeof(Renderer), typeof(Collider)).AddComponent (typeof(btn_fullscreen));
		full.btnTexture = Art ("btn_fullscreen");
		full.btnTextureOV = Art ("btn_fullscreen_over");
	}

	/// <summary>
	/// Builds the full-version button. It is used both on the menu panel and under a track's title
	/// screen.
	/// </summary>
	static void FullVersionButton (Transform parent, Vector3 localPosition)
	{
		splash_btn_FullVersion btn = (splash_btn_FullVersion)Make ("FullVersion", parent, localPosition, typeof(Renderer), typeof(Collider), typeof(AudioSource)).AddComponent (typeof(splash_btn_FullVersion));
		btn.btnTexture = Art ("btn_FullVersion");
		btn.btnTextureOV = Art ("btn_FullVersion_over");
		btn.soundhover = Clip ("hover");
		btn.beep = Clip ("beep");
	}

	// A screen and its parts, each with a renderer, as Game.showChildren needs.
	static GameObject MakeScreen (string name, params string[] parts)
	{
		// The screen sits 2 units forward, and each part is made at the screen's own origin as a
		// child.
		GameObject screen = Make (name, null, new Vector3 (0, 0, 2), typeof(Renderer));
		foreach (string part in parts) Make (part, screen.transform, Vector3.zero, typeof(Renderer));
		return screen;
	}

	static TextMesh Text (string name, bool active)
	{
		GameObject go = Make (name, null, Vector3.zero, typeof(TextMesh), typeof(Renderer));
		// Of the texts on a track, only txt_staticInfo starts active.
		go.active = active;
		return Get<TextMesh> (go);
	}

	static void Track (int track)
	{
		// The code reads points 0, 1, 4 and 10, so every track's path needs at least 11 points.
		Paths paths = new Paths (track);
		Vector3 start = ((Point)paths.points[0]).position;
		Vector3 ahead = ((Point)paths.points[1]).position - start;
		// The facing points from the first path point toward the second, with the height
		// difference dropped so that a slope doesn't tilt the cars. Example: a start at (0,0,0)
		// and a next point at (0,3,10) give a facing straight along +z.
		Quaternion facing = Quaternion.LookRotation (new Vector3 (ahead.x, 0, ahead.z));
		// With that +z facing, side is (1,0,0), to the right, and back is (0,0,-1).
		Vector3 side = facing * new Vector3 (1, 0, 0), back = facing * new Vector3 (0, 0, -1);
		// The lowest point of the whole path, so the water below lies under every point. Example:
		// heights 2, -1 and 5 put the water at -1 - 3 = -4.
		float lowest = start.y;
		foreach (Point p in paths.points) lowest = Math.Min (lowest, p.position.y);

		Game game = (Game)Make ("Game", null, Vector3.zero).AddComponent (typeof(Game));
		game.totalLaps = 3;
		game.snd_music = Clip ("music");
		game.snd_ambient = Clip ("ambient");
		game.screen_title = MakeScreen ("screen_title", "title_logo");
		FullVersionButton (game.screen_title.transform, new Vector3 (0, -1, 0));
		game.screen_PressAnyKey = MakeScreen ("screen_PressAnyKey", "pressAnyKey_text");
		game.screen_inst = MakeScreen ("screen_inst", "inst_text");
		game.screen_finish = MakeScreen ("screen_finish", "finish_panel");
		game.infoTxt = Text ("infoTxt", false);
		game.clockTxt = Text ("clockTxt", false);
		game.txt_staticInfo = Text ("txt_staticInfo", true);
		game.txt_rank = Text ("txt_rank", false);
		game.txt_finish_rank = Text ("txt_finish_rank", false);
		game.txt_finish_time = Text ("txt_finish_time", false);
		game.txt_finish_topSpeed = Text ("txt_finish_topSpeed", false);
		game.speedometer = Make ("speedometer", null, new Vector3 (3, -2, 2), typeof(Renderer));
		Make ("needle", game.speedometer.transform, Vector3.zero, typeof(Renderer), typeof(speedometer));
		Make ("speedTxt", game.speedometer.transform, Vector3.zero, typeof(Renderer), typeof(TextMesh));
		Make ("topSpeedTxt", game.speedometer.transform, Vector3.zero, typeof(Renderer), typeof(TextMesh));

		// Subtracting back puts the stoplight ahead of the start. With start (0,0,0) and a +z
		// facing it stands at (0,6,25).
		Stoplight stoplight = (Stoplight)Make ("Stoplight", null, start - back * 25 + Vector3.up * 6).AddComponent (typeof(Stoplight));
		Transform lights = stoplight.transform;
		stoplight.redLight = Get<Light> (Make ("redLight", lights, new Vector3 (0, 2, 0), typeof(Light)));
		stoplight.yellowLight = Get<Light> (Make ("yellowLight", lights, new Vector3 (0, 1, 0), typeof(Light)));
		stoplight.greenLight = Get<Light> (Make ("greenLight", lights, Vector3.zero, typeof(Light)));
		// All three lights start switched off.
		stoplight.redLight.gameObject.active = stoplight.yellowLight.gameObject.active = stoplight.greenLight.gameObject.active = false;
		// The flag girl stands 10 ahead of the start and 8 to the right, and her body and stick
		// move with her as children.
		stoplight.FlagGirl = Make ("FlagGirl", null, start - back * 10 + side * 8, typeof(Animation));
		stoplight.FlagGirlBody = Make ("FlagGirlBody", stoplight.FlagGirl.transform, Vector3.zero, typeof(Renderer));
		stoplight.FlagStick = Make ("FlagStick", stoplight.FlagGirl.transform, new Vector3 (0, 2, 0), typeof(Renderer));
		stoplight.snd_ignition = Clip ("ignition");
		stoplight.snd_Count = Clip ("count");
		stoplight.snd_Go = Clip ("go");
		stoplight.snd_Gunshot = Clip ("gunshot");

		// This camera is 20 behind the start and 8 up. Unlike the menu's camera, it carries no
		// Preload.
		GameObject camera = Make ("Main Camera", null, start + back * 20 + Vector3.up * 8, typeof(Camera));
		camera.tag = "MainCamera";
		game.cam = (CarCam)camera.AddComponent (typeof(CarCam));
		game.cam.totalPans = 3;
		// Three pan points, as many as totalPans above. The sideways offset is 15*(i-2)+20, which
		// gives 5, 20 and 35 for i = 1, 2 and 3, and the distance behind is 10, 20 and 30.
		for (int i = 1; i <= 3; i++)
			Make ("CamPan" + i, null, start + side * (15 * (i - 2) + 20) + back * (10 * i) + Vector3.up * 5);

		GameObject finish = Make ("finishBox", null, start, typeof(AudioSource));
		game.finishBox = (FinishBox)finish.AddComponent (typeof(FinishBox));
		game.finishBox.finishSnd = Clip ("finish");
		// The four markers sit across the track at -6, -3, 3 and 6 units sideways from the finish
		// box.
		game.finishBox.ps1 = Make ("ps1", finish.transform, side * -6, typeof(Renderer));
		game.finishBox.ps2 = Make ("ps2", finish.transform, side * -3, typeof(Renderer));
		game.finishBox.ps3 = Make ("ps3", finish.transform, side * 3, typeof(Renderer));
		game.finishBox.ps4 = Make ("ps4", finish.transform, side * 6, typeof(Renderer));

		Make ("water", null, new Vector3 (start.x, lowest - 3, start.z), typeof(Renderer));

		// Prefabs, which Instantiate copies into the scene.
		GameObject tire = Make ("tire", null, Vector3.zero, typeof(BlastTire), typeof(Rigidbody));
		GameObject rocket = Make ("rocket", null, Vector3.zero, typeof(Rigidbody), typeof(Collider), typeof(Rocket));
		Rocket r = Get<Rocket> (rocket);
		// This is set only after Rigidbody has been added to the rocket, which Make does before
		// Rocket, so rocket.rigidbody is already there.
		r._rb = rocket.rigidbody;
		r.snd_Launch = Clip ("launch");
		r._detonatorObj = Make ("detonator", null, Vector3.zero, typeof(Renderer));
		r._smoketrailObj = Make ("smoketrail", null, Vector3.zero, typeof(Renderer));
		// MakePrefab takes an object and its children out of the scene. The detonator and
		// smoketrail are roots, not children of the rocket, so each needs its own call.
		foreach (GameObject prefab in new GameObject[] { tire, rocket, r._detonatorObj, r._smoketrailObj }) Application.MakePrefab (prefab);

		// FindChild looks up the child by the name that MakeCar gives it, so only the car named
		// player supplies this transform.
		game.cam.insideCarCamT = MakeCar ("player", start, facing, tire, rocket).transform.FindChild ("insideCarCam");
		// Two enemy cars start 5 to either side and 6 behind the player, and the third starts 10
		// straight behind.
		MakeCar ("enemy1", start + side * 5 + back * 6, facing, tire, rocket);
		MakeCar ("enemy2", start - side * 5 + back * 6, facing, tire, rocket);
		MakeCar ("enemy3", start + back * 10, facing, tire, rocket);

		// Beside the racing line a little after the start, where a car that strays runs into it.
		Point near = (Point)paths.points[4];
		// A sphere of radius 3 that lies 6 to the side of the fifth path point.
		Get<Collider> (Make ("grinder", null, near.position + side * 6, typeof(Grinder), typeof(Collider))).radius = 3;

		// A trigger sphere of radius 20 around the eleventh path point, holding the near and far
		// water objects as children.
		GameObject waterZone = Make ("waterZone", null, ((Point)paths.points[10]).position, typeof(Collider), typeof(ShowOnlyOneWaterObject));
		Get<Collider> (waterZone).isTrigger = true;
		Get<Collider> (waterZone).radius = 20;
		ShowOnlyOneWaterObject show = Get<ShowOnlyOneWaterObject> (waterZone);
		show.nearWaterObject = Make ("nearWater", waterZone.transform, Vector3.zero, typeof(Renderer));
		show.farWaterObject = Make ("farWater", waterZone.transform, Vector3.zero, typeof(Renderer));
	}

	// The player's car records its path and has a camera inside; the computer cars are tagged enemy.
	static Car MakeCar (string name, Vector3 position, Quaternion facing, GameObject tire, GameObject rocket)
	{
		// Only the exact name "player" makes the player's car. Every other name gives a computer
		// car.
		bool isPlayer = name == "player";
		GameObject go = Make (name, null, position, typeof(Car), typeof(Rigidbody), typeof(Collider), typeof(SoundController), typeof(CrashController));
		go.tag = isPlayer ? "Player" : "enemy";
		if (isPlayer) go.AddComponent (typeof(PathRecord));
		go.transform.rotation = facing;
		// Car.FixedUpdate scales its push by the mass, and AddForce divides by it, so the
		// acceleration doesn't depend on this value. The Grinder's fixed force does, however, and
		// moves this car a twentieth as much as a mass of 1 would.
		go.rigidbody.mass = 20;
		go.collider.radius = 2;
		Car car = Get<Car> (go);
		car.tire = tire;
		Get<SoundController> (go).crashSound = Clip ("crash");
		// A child trigger with the default radius, next to the car's solid collider of radius 2.
		Get<Collider> (Make ("proxy", go.transform, Vector3.zero, typeof(Collider))).isTrigger = true;
		// The gun is given the rigidbody of the rocket prefab, which is no longer in the scene.
		Get<Gun> (Make ("gun", go.transform, new Vector3 (0, 1, 0), typeof(Gun)))._rbRocket = rocket.rigidbody;
		Make ("healthbar", go.transform, new Vector3 (0, 3, 0), typeof(Healthbar));
		// The player's car alone gets an inside camera, with mouse look, 1 up and 0.5 forward.
		if (isPlayer) Make ("insideCarCam", go.transform, new Vector3 (0, 1, 0.5f), typeof(MouseLook));
		return car;
	}
}
