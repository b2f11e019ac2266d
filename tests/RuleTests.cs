/*
 * The rules that the jobs rest on: clock, rank, laps and qualification, speed, firing, limits,
 * terrain, the menu's guards, pause and mute.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	// Waits for a clock tick, sets the start so that the next tick, 3 frames on, reads t.
	static string ClockAt (float t)
	{
		string shown = game.clockTxt.text;
		while (game.clockTxt.text == shown) Application.RunFrame ();
		// The tick that was just awaited marks the start of a frame. Moving startTime back by t
		// minus 0.06 makes the clock read exactly t seconds after the 0.06 s wait. For example, t
		// = 5.075 reads 00:05:07.
		game.startTime = Time.time + 0.06f - t;
		Do ("wait 0.06");
		return game.clockTxt.text;
	}

	[Fact]
	public void Clock_shows_minutes_seconds_and_hundredths_padded_to_two_digits ()
	{
		Race (2);
		// Hundredths are cut, not rounded: 5.075 shows 07. 75.437 splits into 1 minute 15.43
		// seconds. At 6005.255 the minutes reach 100 and print in full, with three digits.
		Assert.Equal ("00:05:07", ClockAt (5.075f));
		Assert.Equal ("01:15:43", ClockAt (75.437f));
		Assert.Equal ("100:05:25", ClockAt (6005.255f));
	}

	[Fact]
	public void Rank_counts_the_cars_ahead_by_lap_then_path_point_then_position ()
	{
		// The player, enemy2 and enemy3 share lap 2 and point 10. enemy2 stands 3 units ahead and
		// enemy3 3 units behind, and enemy1 is on a lower lap. That leaves one car ahead, so the
		// rank is 2nd.
		Application.Boot (2);
		Car player = Get<Car> ("player"), e1 = Get<Car> ("enemy1"), e2 = Get<Car> ("enemy2"), e3 = Get<Car> ("enemy3");
		player.pCurLap = e2.pCurLap = e3.pCurLap = 2;
		player.pCurPathNum = e2.pCurPathNum = e3.pCurPathNum = 10;
		e2.transform.position = player.transform.position + player.transform.forward * 3;
		e3.transform.position = player.transform.position - player.transform.forward * 3;
		game.updateRankTxt ();
		Assert.Equal ("2nd", game.txt_rank.text);
		// enemy1 moving to lap 3 puts two cars ahead. enemy3 moving to point 11 outranks the
		// player even though it stands behind, giving 4th. The player on lap 4 beats them all.
		e1.pCurLap = 3;
		game.updateRankTxt ();
		Assert.Equal ("3rd", game.txt_rank.text);
		e3.pCurPathNum = 11;
		game.updateRankTxt ();
		Assert.Equal ("4th", game.txt_rank.text);
		player.pCurLap = 4;
		game.updateRankTxt ();
		Assert.Equal ("1st", game.txt_rank.text);
	}

	[Fact]
	public void Lap_notices_count_up_to_the_final_lap_and_fade ()
	{
		Application.Boot (2);
		// The default race has 3 laps. The lap notice is gone two seconds after it appears, and
		// any lap from the last one up reads Final Lap!
		game.setLap (2);
		Assert.Equal ("Lap 2 of 3", game.infoTxt.text);
		Do ("wait 2");
		Assert.False (game.infoTxt.gameObject.active);
		game.setLap (3);
		Assert.Equal ("Final Lap!", game.infoTxt.text);
		game.setLap (4);
		Assert.Equal ("Final Lap!", game.infoTxt.text);
		// The notice for lap 4 is still shown 1.5 seconds in and gone by 1.7.
		Do ("wait 1.5");
		Assert.True (game.infoTxt.gameObject.active);
		Do ("wait 0.2");
		Assert.False (game.infoTxt.gameObject.active);
	}

	[Fact]
	public void A_lap_counts_only_when_every_point_of_it_was_met ()
	{
		Race (2);
		Car player = Get<Car> ("player");
		int points = Game.paths.points.length;
		// Starting at the third point from the end and driving only the last three wraps the path
		// index back to 0. The lap stays at 1, whereas a full pass in the job tests reaches 2.
		player.pCurPathNum = points - 3;
		DriveThrough (player, points - 3, points);
		Assert.Equal (1, player.pCurLap);
		Assert.Equal (0, player.pCurPathNum);
	}

	[Theory]
	[InlineData (4, 5, "1st", "You Qualified for the next Race!", 5, 1, 2)]
	[InlineData (2, 3, "2nd", "Failed To Qualify", 2, 2, 3)]
	public void First_place_qualifies_for_the_next_track_after_4_comes_1_else_space_races_it_again (int unlock, int level, string rank, string info, int unlockAfter, int trackAfter, int levelAfter)
	{
		PlayerPrefs.SetInt ("unlockLevel", unlock);
		Race (level);
		game.txt_rank.text = rank;
		game.setMode ("finish");
		Assert.Equal (info, game.txt_staticInfo.text);
		Assert.Equal (unlockAfter, PlayerPrefs.GetInt ("unlockLevel"));
		Assert.Equal (trackAfter, PlayerPrefs.GetInt ("trackNum"));
		Do ("key space");
		Assert.Equal (levelAfter, Application.loadedLevel);
	}

	[Fact]
	public void Speed_is_padded_to_three_digits_and_the_top_speed_only_grows ()
	{
		Race (2);
		Hold ("player");
		Car player = Get<Car> ("player");
		TextMesh speed = Get<TextMesh> ("speedTxt");
		foreach (int mph in new int[] { 7, 42, 150, 7 }) {
			// Each value is set as a velocity of (mph + 0.5) / 1.6 units per second. For 42 that
			// is 26.5625, and the display must read 042.
			player.rigidbody.velocity = player.transform.forward * ((mph + 0.5f) / 1.6f);
			Do ("wait 0.02");
			Assert.Equal (mph.ToString ("000"), speed.text);
		}
		// The last step, back down to 7, leaves the top speed at the 150 reached before.
		Assert.Equal ("150", Get<TextMesh> ("topSpeedTxt").text);
		Assert.Equal (150, player.topMph);
	}

	// Seconds of race until the first computer rocket, with enemy1 five path points ahead of the
	// player, enemy2 one and enemy3 twenty: only enemy1 is in range.
	float FirstComputerShot (int unlockLevel)
	{
		PlayerPrefs.SetInt ("unlockLevel", unlockLevel);
		Application.Boot (2);
		Hold ("player", "enemy1", "enemy2", "enemy3");
		// Path points give the lead: enemy1 is at point 5, enemy2 at 1 and enemy3 at 20, with the
		// player at its start.
		Get<Car> ("enemy1").pCurPathNum = 5;
		Get<Car> ("enemy2").pCurPathNum = 1;
		Get<Car> ("enemy3").pCurPathNum = 20;
		ToRace ();
		float start = Time.time;
		int before = Regex.Matches (Printed, "sound launch").Count;
		while (Regex.Matches (Printed, "sound launch").Count == before) Application.RunFrame ();
		float shot = Time.time - start;
		Do ("wait 8");
		// Within the next eight seconds there is exactly one further launch, so the computer car
		// keeps firing at a steady pace.
		Assert.Equal (before + 2, Regex.Matches (Printed, "sound launch").Count);
		return shot;
	}

	[Fact]
	public void Computer_cars_fire_in_range_after_a_lock_that_shrinks_with_the_unlock_level ()
	{
		// A higher unlock level shortens the wait before the first shot: 7.6 seconds at level 2
		// and 5.5 at level 8, each checked to two decimals.
		Assert.Equal (7.6f, FirstComputerShot (2), 2);
		Assert.Equal (5.5f, FirstComputerShot (8), 2);
	}

	[Fact]
	public void With_mouse_aim_off_z_fires_forward_and_the_rocket_is_gone_after_4_seconds ()
	{
		Application.Boot (2);
		// Mouse aim is switched off before the race starts, so the z key fires along the car's
		// forward axis.
		game.mouseAimEnabled = false;
		ToRace ();
		Transform player = Obj ("player").transform;
		Do ("key z");
		Rigidbody rocket = Obj ("rocket").rigidbody;
		Assert.Equal (1, Vector3.Dot (rocket.velocity.normalized, player.forward), 2);
		// The rocket still exists at 3.9 seconds and is destroyed by 4.1.
		Do ("wait 3.9");
		Assert.True (rocket);
		Do ("wait 0.2");
		Assert.False (rocket);
	}

	[Fact]
	public void A_player_rocket_that_passes_beside_a_car_explodes_once_it_flies_away_from_it ()
	{
		Race (2);
		Hold ("enemy1");
		Car enemy = Get<Car> ("enemy1");
		Do ("mouse 960 700", "click", "wait 0.02");
		Rigidbody rocket = Obj ("rocket").rigidbody;
		Vector3 way = rocket.velocity.normalized;
		// enemy1 is placed 20 units ahead on the rocket's line and 3.5 units to the side, so the
		// rocket misses it. The rocket must still explode within half a second, costing the car 4
		// to 14 health.
		enemy.transform.position = rocket.position + way * 20 + Vector3.Cross (way, Vector3.up).normalized * 3.5f;
		Do ("wait 0.5");
		Assert.False (rocket);
		Assert.True (Obj ("detonator"));
		Assert.InRange (enemy.health, 86, 96);
	}

	[Fact]
	public void Health_never_goes_above_full ()
	{
		Application.Boot (2);
		Car car = Get<Car> ("enemy3");
		// 100 - 10 + 25 would be 115, but health stops at 100.
		car.addHealth (-10);
		car.addHealth (25);
		Assert.Equal (100, car.health);
	}

	[Fact]
	public void Clamp_angle_wraps_once_then_clamps ()
	{
		// An angle below -360 or above 360 is wrapped by one turn and then clamped. -370 becomes
		// -10 and 370 becomes 10, but -725 becomes only -365 and is clamped to -360. 97 clamps to
		// 60.
		Assert.Equal (-10, MouseLook.ClampAngle (-370, -360, 360));
		Assert.Equal (10, MouseLook.ClampAngle (370, -360, 360));
		Assert.Equal (-360, MouseLook.ClampAngle (-725, -360, 360));
		Assert.Equal (60, MouseLook.ClampAngle (97, -60, 60));
	}

	[Fact]
	public void Terrain_surface_keeps_the_first_texture_on_a_tie_and_when_all_are_zero ()
	{
		Application.Boot (1);
		Terrain terrain = (Terrain)new GameObject ("terrain").AddComponent (typeof(Terrain));
		// A 20 by 10 terrain at the origin with one row of two cells is used. At x 5 every layer
		// is 0 and layer 0 is returned. At x 15 layers 1 and 2 tie at 0.5 and the first, layer 1,
		// is returned.
		terrain.terrainData = new TerrainData { size = new Vector3 (20, 10, 10) };
		float[,,] maps = new float[1, 2, 3];
		maps[0, 1, 1] = maps[0, 1, 2] = 0.5f;
		terrain.terrainData.SetAlphamaps (0, 0, maps);
		Assert.Equal (0, TerrainSurface.GetMainTexture (new Vector3 (5, 0, 5)));
		Assert.Equal (1, TerrainSurface.GetMainTexture (new Vector3 (15, 0, 5)));
	}

	[Fact]
	public void Continue_with_nothing_saved_is_grey_and_inert ()
	{
		Application.Boot (1);
		GameObject button = Obj ("Continue");
		Do ("click Continue", "wait 3");
		// With nothing saved, the Continue button is grey, its click makes no sound, and three
		// seconds later the menu is still loaded.
		Assert.Equal (Color.grey.ToString (), button.renderer.material.color.ToString ());
		Assert.DoesNotContain ("sound", Printed);
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("trackNum"));
	}

	[Fact]
	public void Full_version_on_the_track_works_on_the_title_but_not_in_race_mode ()
	{
		Application.Boot (2);
		Do ("wait 0.1", "click FullVersion");
		Assert.Contains ("ExternalEval", Printed);
		ToRace ();
		// Only output printed after this point is checked, so the title-screen beep and
		// ExternalEval printed earlier do not count.
		int before = Printed.Length;
		Do ("click FullVersion");
		Assert.DoesNotContain ("sound beep", Printed.Substring (before));
		Assert.DoesNotContain ("ExternalEval", Printed.Substring (before));
	}

	[Fact]
	public void P_stops_and_restarts_time_and_M_mutes_on_its_first_press_and_unmutes_on_the_next ()
	{
		Race (2);
		Transform enemy = Obj ("enemy1").transform;
		// P sets timeScale to 0. For a whole waited second, the clock text and enemy1's position
		// stay as they were. A second P restarts both.
		Do ("key p");
		string clock = game.clockTxt.text;
		Vector3 at = enemy.position;
		Do ("wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (clock, game.clockTxt.text);
		Assert.Equal (at.ToString (), enemy.position.ToString ());
		Do ("key p", "wait 0.2");
		Assert.NotEqual (clock, game.clockTxt.text);
		Do ("key m");
		Assert.True (AudioListener.pause);
		int before = Printed.Length;
		// While muted, a click prints no sound line. After a second M, a click prints the launch
		// sound again.
		Do ("click");
		Assert.DoesNotContain ("sound", Printed.Substring (before));
		Do ("key m", "wait 0.5", "click");
		Assert.Contains ("sound launch", Printed.Substring (before));
	}
}
