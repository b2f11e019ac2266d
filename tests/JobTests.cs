/*
 * One test for each job of the game, from the level where it starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Play
{
	/// <summary>
	/// Level 0 is the intro. After seven seconds the camera is ready for the logo, the planet has
	/// turned past 30 degrees, and the flare has kept the offset to the camera that it had at boot.
	/// </summary>
	[Fact]
	public void Intro_drifts_to_the_planet_and_a_click_opens_the_studio_page ()
	{
		Application.Boot (0);
		Transform cam = Obj ("Main Camera").transform, flare = Obj ("flare").transform;
		Vector3 offset = flare.position - cam.position;
		Do ("wait 7");
		Assert.True (Get<CamOrbit> ("Main Camera").readyForLogo);
		Assert.True (cam.position.z >= 0);
		Assert.True (Obj ("mars").transform.rotation.eulerAngles.y > 30);
		// Compares the printed forms of the two offsets rather than the exact floats, so the flare
		// must have moved with the camera rather than staying put in the world.
		Assert.Equal (offset.ToString (), (flare.position - cam.position).ToString ());
		Do ("click");
		// The click reaches the page through a printed ExternalEval call that opens a window on
		// the top frame.
		Assert.Contains ("ExternalEval window.open('http://studio.example', '_top');", Printed);
	}

	/// <summary>
	/// Level 1 is the menu with the preloader. Progress reads 50% after one of the two seconds it
	/// takes to stream track 1. The level only changes when runAutomatically is set, and then it
	/// changes within one 0.02 s step.
	/// </summary>
	[Fact]
	public void Loading_shows_progress_and_is_ready_once_track_1_streamed ()
	{
		Application.Boot (1);
		Preload preload = Get<Preload> ("Main Camera");
		Do ("wait 1");
		Assert.Equal ("50%", preload.progText.text);
		Assert.False (preload.readyToRun);
		Do ("wait 1");
		Assert.True (preload.readyToRun);
		Assert.Equal (1, Application.loadedLevel);
		preload.runAutomatically = true;
		Do ("wait 0.02");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void New_game_saves_track_1_and_loads_it ()
	{
		Application.Boot (1);
		GameObject button = Obj ("NewGame");
		// The hover texture shows after a single frame under the mouse, before any click.
		Input.SetMouseOver (button);
		Application.RunFrame ();
		Assert.Equal ("btn_NewGame_over", button.renderer.material.mainTexture.name);
		Do ("click NewGame", "wait 0.5");
		// The hover sound must be printed just before the click's beep, on consecutive lines.
		Assert.Contains ("sound hover\nsound beep", Printed);
		Assert.Equal (1, PlayerPrefs.GetInt ("unlockLevel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("trackNum"));
		// Half a second after the click, the panel has slid off to the right, the loading image is
		// in view and the progress text is shown, but level 1 is still loaded. Level 2 loads
		// within the next 1.5 seconds.
		Assert.True (Obj ("panel").transform.position.x > 1);
		Assert.True (Obj ("loadingImg").transform.position.x >= -0.21f);
		Assert.True (Obj ("progText").active);
		Assert.Equal (1, Application.loadedLevel);
		Do ("wait 1.5");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void Continue_loads_the_saved_track ()
	{
		// Track n lives in level n + 1, so the saved trackNum 3 must lead to level 4.
		PlayerPrefs.SetInt ("unlockLevel", 2);
		PlayerPrefs.SetInt ("trackNum", 3);
		Application.Boot (1);
		Do ("click Continue", "wait 2.5");
		Assert.Equal (4, Application.loadedLevel);
	}

	[Fact]
	public void Full_version_opens_the_makers_page ()
	{
		Application.Boot (1);
		Do ("click FullVersion");
		Assert.Contains ("sound beep\nExternalEval window.open(", Printed);
	}

	[Fact]
	public void Full_screen_takes_the_desktop_resolution_and_hides_the_button ()
	{
		Application.Boot (1);
		GameObject button = Obj ("Fullscreen");
		Do ("click Fullscreen");
		Assert.True (Screen.fullScreen);
		Assert.Equal (1920, Screen.width);
		Assert.Equal (1080, Screen.height);
		Assert.False (button.active);
	}

	/// <summary>
	/// Level 2 is track 1 with its 338 path points. The race goes from pan mode (title shown,
	/// camera at CamPan1 and then at CamPan2 after six seconds), through countdown on the first
	/// space (instructions shown, camera at CamPan3), to race mode one second after the second
	/// space.
	/// </summary>
	[Fact]
	public void Race_starts_after_the_pans_and_the_countdown ()
	{
		Application.Boot (2);
		Do ("wait 0.1");
		Assert.Equal (338, Game.paths.points.length);
		Assert.Equal ("pan", game.mode);
		Assert.True (game.screen_title.renderer.enabled);
		Assert.Contains ("sound ambient", Printed);
		Transform cam = Obj ("Main Camera").transform;
		Assert.True (Vector3.Distance (cam.position, Obj ("CamPan1").transform.position) < 1);
		Do ("wait 6");
		Assert.True (Vector3.Distance (cam.position, Obj ("CamPan2").transform.position) < 1);
		Do ("key space");
		Assert.Equal ("countdown", game.mode);
		Assert.True (game.screen_inst.renderer.enabled);
		Assert.False (game.screen_title.renderer.enabled);
		Assert.True (Vector3.Distance (cam.position, Obj ("CamPan3").transform.position) < 1);
		Do ("key space");
		Assert.Contains ("MOVE cam behind car", Printed);
		Assert.True (Obj ("FlagGirl").animation.isPlaying);
		Assert.True (Obj ("redLight").active);
		Do ("wait 1");
		// Obj returns null when no active object has the name, and a null or destroyed Unity
		// object converts to false. So this asserts that the red light is gone, not merely hidden.
		Assert.False (Obj ("redLight"));
		Assert.True (Obj ("greenLight").active);
		Assert.Equal ("race", game.mode);
		// The five sounds must be printed in this order and on consecutive lines, from ignition
		// through both counts to go and the gunshot.
		Assert.Contains ("sound ignition\nsound count\nsound count\nsound go\nsound gunshot\n", Printed);
		Do ("wait 1");
		Assert.False (Obj ("Stoplight"));
	}

	[Fact]
	public void Player_drives_from_the_arrow_keys_and_computer_cars_follow_the_path ()
	{
		Race (2);
		Car player = Get<Car> ("player"), enemy = Get<Car> ("enemy1");
		Transform cam = Obj ("Main Camera").transform;
		Vector3 start = player.transform.position, camStart = cam.position;
		int enemyPoint = enemy.pCurPathNum;
		// Two seconds on the up key must carry the player more than 20 units.
		Do ("key up 2");
		Assert.True (Vector3.Distance (start, player.transform.position) > 20);
		float yaw = player.transform.rotation.eulerAngles.y;
		Do ("key up+left 0.5");
		// Mathf.Repeat makes a left turn, which lowers the yaw, positive even across the 0/360
		// seam. For example, a yaw of 10 that becomes 300 gives Repeat(-290, 360) = 70, which lies
		// inside the 60 to 90 degrees required for half a second of steering.
		Assert.InRange (Mathf.Repeat (yaw - player.transform.rotation.eulerAngles.y, 360), 60, 90);
		// With no input of their own, the computer cars must have moved more than five path points
		// along in the 2.5 seconds.
		Assert.True (enemy.pCurPathNum > enemyPoint + 5);
		Assert.True (Vector3.Distance (cam.position, camStart) > 5);
		// A dot product above 0.9 keeps the player within about 26 degrees of the camera's view
		// direction.
		Assert.True (Vector3.Dot (cam.forward, (player.transform.position - cam.position).normalized) > 0.9f);
	}

	[Fact]
	public void Race_display_shows_clock_rank_and_speed ()
	{
		Race (2);
		Do ("key up 2.5");
		// The race clock is minutes:seconds:hundredths counted from the start of race mode, so 2.5
		// seconds of driving reads 00:02 followed by two digits.
		Assert.Matches ("^00:02:\\d\\d$", game.clockTxt.text);
		Assert.Matches ("^(1st|2nd|3rd|4th)$", game.txt_rank.text);
		string speed = Get<TextMesh> ("speedTxt").text;
		Assert.Matches ("^\\d\\d\\d$", speed);
		Assert.True (int.Parse (speed) > 30);
		Assert.True (int.Parse (Get<TextMesh> ("topSpeedTxt").text) >= int.Parse (speed));
		// The needle's yaw is 180 plus 1.2 degrees per displayed unit of speed, wrapped into 0 to
		// 360 and checked to one decimal. For example, 150 gives 180 + 180 = 360, which wraps to
		// 0.
		Assert.Equal (Mathf.Repeat (180 + int.Parse (speed) * 1.2f, 360), Obj ("needle").transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void The_last_lap_ends_the_race_with_the_finish_screen ()
	{
		Application.Boot (2);
		// totalLaps is lowered before ToRace, so two full passes over the path finish the race.
		game.totalLaps = 2;
		ToRace ();
		Car player = Get<Car> ("player");
		int points = Game.paths.points.length;
		// One pass over every point, from index 0 up to but not including the count, raises the
		// lap from 1 to 2. With the limit set to two laps, the notice then says final lap.
		DriveThrough (player, 0, points);
		Assert.Equal (2, player.pCurLap);
		Assert.Equal ("Final Lap!", game.infoTxt.text);
		DriveThrough (player, 0, points);
		Assert.Equal ("finish", game.mode);
		Assert.Contains ("sound finish", Printed);
		Assert.True (Obj ("ps1").active);
		Assert.Equal ("1st", game.txt_finish_rank.text);
		Assert.Equal (game.clockTxt.text, game.txt_finish_time.text);
		Assert.Equal ("You Qualified for the next Race!", game.txt_staticInfo.text);
		// Winning track 1 saves track 2 as the next one and leaves unlockLevel at 1.
		Assert.Equal (2, PlayerPrefs.GetInt ("trackNum"));
		Assert.Equal (1, PlayerPrefs.GetInt ("unlockLevel"));
		Do ("wait 3");
		// After three seconds the finish screen has slid up to at least 0.26, and space then loads
		// level 3, which is track 2.
		Assert.True (game.screen_finish.transform.localPosition.y >= 0.26f);
		Do ("key space");
		Assert.Equal (3, Application.loadedLevel);
	}

	[Fact]
	public void Escape_returns_to_the_menu ()
	{
		Race (3);
		// The wait command with a bad argument only prints a help line beginning with a question
		// mark. The escape that follows still runs and returns to the menu in level 1.
		Do ("wait x", "key escape");
		Assert.Contains ("? wait x  (commands: ", Printed);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void Player_rocket_flies_to_the_mouse_point_and_damages_the_car_there ()
	{
		Race (2);
		// Both enemies are held still, so the scripts do not move them away from the spots set
		// below.
		Hold ("enemy1", "enemy2");
		Car enemy = Get<Car> ("enemy1"), near = Get<Car> ("enemy2");
		// enemy1 is placed 40 units along the ray through screen point (960, 700), which is
		// exactly where the click aims. enemy2 is placed 10 units above it, so it sees only the
		// blast.
		enemy.transform.position = Camera.main.ScreenPointToRay (new Vector3 (960, 700, 0)).GetPoint (40);
		near.transform.position = enemy.transform.position + Vector3.up * 10;
		Do ("mouse 960 700", "click");
		Assert.Contains ("sound launch", Printed);
		Do ("wait 0.02");
		// One frame after launch, the smoke trail sits exactly on the rocket's rigidbody position.
		Assert.Equal (Obj ("rocket").rigidbody.position.ToString (), Obj ("smoketrail").transform.position.ToString ());
		Do ("wait 1");
		Assert.False (Obj ("rocket"));
		Assert.True (Obj ("detonator"));
		// The direct hit costs 15 to 18 health, and the car 10 units away loses 3 to 9.
		Assert.InRange (enemy.health, 82, 85);
		Assert.InRange (near.health, 91, 97);
	}

	[Fact]
	public void A_car_at_zero_health_throws_a_tire_and_is_whole_again ()
	{
		Application.Boot (2);
		Car enemy = Get<Car> ("enemy2");
		// Health goes 100 to 40 after the first loss of 60. The next loss of 50 would reach -10,
		// but instead the car is restored to 100 and a tire appears at the car's position.
		enemy.addHealth (-60);
		Assert.Equal (40, enemy.health);
		enemy.addHealth (-50);
		Assert.Equal (100, enemy.health);
		Assert.Equal (enemy.transform.position.ToString (), Obj ("tire").transform.position.ToString ());
		// The tire still exists at 5.9 seconds and is gone by 6.1.
		Do ("wait 5.9");
		Assert.True (Obj ("tire"));
		Do ("wait 0.2");
		Assert.False (Obj ("tire"));
	}

	[Fact]
	public void The_grinder_pushes_a_car_back_and_the_crash_sounds_by_its_impact ()
	{
		Application.Boot (2);
		Car player = Get<Car> ("player");
		Vector3 grinder = Obj ("grinder").transform.position;
		// Only the horizontal direction to the grinder is used, so the car starts 6 units short of
		// it at its own height, moving toward it at 10 units per second.
		Vector3 toward = new Vector3 (grinder.x - player.transform.position.x, 0, grinder.z - player.transform.position.z).normalized;
		player.transform.position = grinder - toward * 6;
		player.rigidbody.velocity = toward * 10;
		Do ("wait 0.5");
		// Within half a second the grinder must have reversed the car's motion to more than 15
		// units per second away from it, faster than it came in.
		Assert.True (Vector3.Dot (player.rigidbody.velocity, toward) < -15);
		// The number printed after the crash sound comes from this impact. Changing the start
		// distance or the speed above changes it.
		Assert.Contains ("sound crash 0.42", Printed);
	}

	[Fact]
	public void Below_the_water_line_the_water_flips_and_the_fog_closes_in ()
	{
		Race (2);
		// All four cars are held, so only the positions set here decide what happens to the water
		// and the fog.
		Hold ("player", "enemy1", "enemy2", "enemy3");
		Transform player = Obj ("player").transform, water = Obj ("water").transform;
		player.position = player.position - Vector3.up * 20;
		Do ("wait 8");
		// Twenty units under the starting height, eight seconds bring the fog end in to 100 and
		// turn the water 180 degrees about z. Back at the start height, the fog returns to 600 and
		// the water to 0.
		Assert.Equal (100, RenderSettings.fogEndDistance);
		Assert.InRange (water.rotation.eulerAngles.z, 179, 181);
		player.position = player.position + Vector3.up * 20;
		Do ("wait 8");
		Assert.Equal (600, RenderSettings.fogEndDistance);
		Assert.Equal (0, water.rotation.eulerAngles.z);
		Renderer near = Obj ("nearWater").renderer, far = Obj ("farWater").renderer;
		// Inside the water zone, only the near water renders. Fifty units above the zone, only the
		// far water renders. Each switch takes one frame.
		player.position = Obj ("waterZone").transform.position;
		Do ("wait 0.02");
		Assert.True (near.enabled && !far.enabled);
		player.position = player.position + Vector3.up * 50;
		Do ("wait 0.02");
		Assert.True (far.enabled && !near.enabled);
	}

	[Fact]
	public void Health_bars_face_the_camera_and_grow_with_distance ()
	{
		Application.Boot (2);
		Do ("wait 0.02");
		// The car camera is turned off so it does not pull the camera back behind the car before
		// the bar is measured.
		Get<CarCam> ("Main Camera").enabled = false;
		Transform bar = Obj ("enemy1").transform.FindChild ("healthbar"), cam = Camera.main.transform;
		// The offset is a 60-80-100 triangle, so the camera is 100 units away. At that distance
		// the bar's x scale must be 2.5, and its local x axis must point straight at the camera,
		// with a dot product of 1 to three places.
		cam.position = bar.position + new Vector3 (60, 0, 80);
		Do ("wait 0.02");
		Assert.Equal (2.5f, bar.localScale.x, 3);
		Assert.Equal (1, Vector3.Dot (bar.rotation * new Vector3 (1, 0, 0), (cam.position - bar.position).normalized), 3);
	}

	[Fact]
	public void Inside_camera_turns_with_the_mouse_within_its_limits ()
	{
		Application.Boot (2);
		Transform look = Obj ("insideCarCam").transform;
		// Moving the mouse to (960, 1080), the top centre of the 1920 by 1080 screen, sets the
		// inside camera to a yaw of 86.4 and a pitch of 300 (that is, -60). One frame later the
		// yaw reads 77.8.
		Do ("mouse 960 1080");
		Assert.Equal (86.4f, look.localEulerAngles.y, 1);
		Assert.Equal (300, look.localEulerAngles.x, 1);
		Do ("wait 0.02");
		Assert.Equal (77.8f, look.localEulerAngles.y, 1);
	}

	[Fact]
	public void Path_recording_marks_every_12_units_and_prints_the_points_as_code ()
	{
		Race (2);
		Do ("key up 3");
		// Each marker is a root object named Sphere. Three seconds of driving must leave at least
		// six of them.
		Assert.True (Application.SceneRoots ().Count (go => go.name == "Sphere") >= 6);
		Do ("key p");
		// The p key prints each recorded point as a Push call, with three decimals per position
		// coordinate and four quaternion components between -9.999 and 9.999.
		Assert.Matches (@"points\.Push\(new Point\( Vector3\(-?\d+\.\d{3}, -?\d+\.\d{3}, -?\d+\.\d{3}\), Quaternion\((-?\d\.\d{3}, ){3}-?\d\.\d{3}\)\)\);", Printed);
	}

	[Fact]
	public void Terrain_surface_is_the_strongest_splat_texture_at_a_position ()
	{
		Application.Boot (1);
		// A 100-unit terrain is set at (-50, 0, -50) with a 2 by 2 alphamap of three layers. The
		// point (-40, 0, 10) lies 10 units into x and 60 into z, in the cell the test fills at row
		// 1, column 0. There, layer 2 weighs 0.9 against 0.1 for layer 0.
		Terrain terrain = (Terrain)new GameObject ("terrain").AddComponent (typeof(Terrain));
		terrain.transform.position = new Vector3 (-50, 0, -50);
		terrain.terrainData = new TerrainData { size = new Vector3 (100, 10, 100) };
		float[,,] maps = new float[2, 2, 3];
		maps[1, 0, 0] = 0.1f;
		maps[1, 0, 2] = 0.9f;
		terrain.terrainData.SetAlphamaps (0, 0, maps);
		Assert.Equal (2, TerrainSurface.GetMainTexture (new Vector3 (-40, 0, 10)));
	}

	[Fact]
	public void Battle_mode_hides_the_title_loops_the_music_and_arms_the_guns ()
	{
		Application.Boot (2);
		// Sending StartBattle to the Game object switches to battle mode without the countdown.
		Do ("wait 0.1", "send Game StartBattle");
		Assert.Equal ("battle", game.mode);
		Assert.False (game.screen_title.renderer.enabled);
		Assert.Contains ("sound ambient\n", Printed);
		AudioSource music = Obj ("Game").audio;
		Assert.Equal ("music", music.clip.name);
		Assert.True (music.isPlaying && music.loop);
		Do ("mouse 960 700", "click");
		// The click in battle mode launches a rocket. Its launch sound is printed on the line
		// right after the music sound that started with the mode.
		Assert.Contains ("sound music\nsound launch", Printed);
	}
}
