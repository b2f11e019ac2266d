/*
 * Central race controller. Awake reads the saved unlock level, derives the track number from the
 * loaded scene and gathers the player and enemy cars; Start builds the track paths and shows the
 * title screens. The race moves forward through setMode (pan, countdown, race, finish), and race
 * starts the StartRace coroutine, which refreshes the clock and rank every 0.05 s until the mode
 * becomes finish. Update handles escape, pause, mute and the finish-screen slide, while setLap and
 * inform show fading notices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class Game : MonoBehaviour {
	public bool dbFinish = false;
	[System.NonSerialized]
	public static int totalTracks = 4;
	public bool inAuthoring = true;
	public bool mouseAimEnabled = true;
	public int totalLaps;
	[HideInInspector]
	public int trackNum;
	public int unlockLevel;
	[HideInInspector]
	public Car car;
	public UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();
	public FinishBox finishBox;
	[HideInInspector]
	public GameObject water;
	[HideInInspector]
	public bool paused = false;
	[HideInInspector]
	public int muteLevel = 1;
	// Some additional info:
	public GameObject screen_title;
	public GameObject screen_PressAnyKey;
	public GameObject screen_finish;
	public GameObject screen_inst;
	public GameObject speedometer;
	public TextMesh infoTxt;
	public TextMesh clockTxt;
	public TextMesh txt_staticInfo;
	public TextMesh txt_rank;
	public TextMesh txt_finish_rank;
	public TextMesh txt_finish_time;
	public TextMesh txt_finish_topSpeed;
	public object lapTime;
	public float startTime;
	public int cframe;
	[System.NonSerialized]
	public static Paths paths;
	public string mode="init";

	// External References:
	public CarCam cam;
	public GameObject photon;
	private AudioSource src_music;
	public AudioClip snd_music;
	public float musicVol = 0.5F;
	private AudioSource src_ambient;
	public AudioClip snd_ambient;
	
	
	
	
	public virtual void Awake () {
		unlockLevel = PlayerPrefs.GetInt("unlockLevel");
		// Track number is the scene index minus Preload.offsetLevelNum, so track scenes must sit
		// after that offset in the build order.
		trackNum = Application.loadedLevel-Preload.offsetLevelNum;
		
		print("loadedLevel:"+trackNum);
		car = (Car)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Car));
		water = GameObject.Find("water");
		int _enemyId = 0;
		GameObject[] enemyObjects = GameObject.FindGameObjectsWithTag("enemy");
		for (int i = 0; i< enemyObjects.Length; i++) {
			Car enemy = (Car) enemyObjects[i].GetComponent(typeof(Car));
			enemies.Push(enemy);
			// IDs run 1, 2, 3… in the order FindGameObjectsWithTag returns the enemies.
			enemy.setID(_enemyId = _enemyId + 1);
		}
	}
	
	public virtual void Start () {
		paths = new Paths(trackNum);
		print("Game.Start trackNum="+trackNum+" unlockLevel="+unlockLevel);
		showChildren(screen_finish,false);
		showChildren(screen_title.gameObject,true);
		showChildren(screen_PressAnyKey,true);
		// dbFinish puts the player five path points before the end of the path list, so the finish
		// line is reached quickly.
		if (dbFinish) {
			int _pathNum = paths.points.length - 5;
			car.pcPathsMetCurLap = _pathNum;
			car.pCurPathNum = _pathNum;
		}
	}
	
	public virtual void StartBattle () {
		showChildren(screen_title,false);
		setMode("battle");
		// Stops the ambient loop if pan mode created one, then starts a new looping music source.
		if (src_ambient != null) {
			src_ambient.audio.Stop();
		}
		src_music = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		src_music.audio.clip = snd_music;
		src_music.audio.volume = musicVol;
		src_music.audio.Play();
		src_music.loop = true;
	}
	public virtual IEnumerator StartRace () {
		// Requires src_ambient to exist, so pan mode must have run before race mode.
		src_ambient.audio.Stop();
		src_music = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		src_music.audio.clip = snd_music;
		src_music.audio.volume = musicVol;
		src_music.audio.Play();
		src_music.loop = true;
		clockTxt.gameObject.active = true;
		txt_rank.gameObject.active = true;
		startTime = Time.time;
		// The loop ends once setMode("finish") changes the mode, which leaves the clock frozen at
		// its last shown value.
		while (mode != "finish") {//while racing;measure time
			float _t = Time.time-startTime;
			// For t = 75.437 s: hundredths = floor(7543.7) % 100 = 43; whole seconds 75 gives
			// minutes 1.25, floored to 1, and seconds 15. Shown as 01:15:43.
			float _ms = Mathf.Floor(_t*100) % 100;
			float _s = Mathf.Floor(_t);
			float _m = (_s/60);
			_s = _s%60;
			string _mm = Mathf.FloorToInt(_m)+"";
			string _ss = Mathf.FloorToInt(_s)+"";
			string _mss = Mathf.FloorToInt(_ms)+"";
			// Pads each field to two digits; minutes above 99 simply show more digits.
			if (_mm.Length < 2) _mm = "0"+_mm;
			if (_ss.Length < 2) _ss = "0"+_ss;
			if (_mss.Length < 2) _mss = "0"+_mss;
			String txt = _mm+":"+_ss+":"+_mss;
			clockTxt.text = txt;
			updateRankTxt();
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}
	
	public virtual void updateRankTxt () {
		// Rank starts at 1 and goes up once for each enemy ahead of the player. An enemy is ahead
		// if it has more laps, or the same lap and a higher path point, or the same lap and path
		// point and sits in front of the player car (positive local z). Null entries only log a
		// warning.
		int _rank = 1;
		IEnumerator enemies_iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(enemies);
		while (enemies_iterator.MoveNext()) {
			Car _car = (Car)enemies_iterator.Current;
			if (_car == null) {
				print("WARNING!!:  enemy is NULL!");
			}else{
				if (_car.pCurLap > car.pCurLap) {
					_rank++;
				}else {
					if (_car.pCurLap == car.pCurLap) {
						if (_car.pCurPathNum > car.pCurPathNum) {
							_rank++;
						}else {
							if (_car.pCurPathNum == car.pCurPathNum) {
								Vector3 _curPathRelPt = car.transform.InverseTransformPoint(_car.transform.position);
								UnityScript.Lang.UnityRuntimeServices.Update(enemies_iterator, _car);
								if (_curPathRelPt.z > 0) {
									_rank++;
								}
							}
						}
					}
				}
			}
		}
		if (_rank == 1) {
			txt_rank.text = "1st";
		}else {
			if (_rank == 2) {
				txt_rank.text = "2nd";
			}else {
				if (_rank == 3) {
					txt_rank.text = "3rd";
				}else {
					// Every rank from 4 upward gets the suffix th, e.g. 5th.
					txt_rank.text = _rank+"th";
				}
			}
		}	
	}
	
	/// <summary>
	/// Sets renderer visibility on the object and on its children two levels deep; deeper
	/// descendants are left alone. Every child at those two levels must have a renderer.
	/// </summary>
	public virtual void showChildren (GameObject obj,bool visible) {
		if (obj == null) return;
		if (obj.renderer) {
			obj.renderer.enabled = visible;
		}
		for(int _i = 0; _i < obj.transform.GetChildCount(); _i++) { // Lv1 childs
			Transform _lvl1 = obj.transform.GetChild(_i);
			_lvl1.renderer.enabled = visible;
			for(int _j = 0; _j < _lvl1.transform.GetChildCount(); _j++)  { // Lv2 childs
				Transform _lvl2 = _lvl1.transform.GetChild(_j);
				_lvl2.renderer.enabled = visible;
			}
		}
	}
	public virtual void setMode (string newMode) {
		mode = newMode;
		print("Game.newmode="+mode);
		print("unlockLevel="+unlockLevel);
		switch(mode) {
		case "pan":
			src_ambient = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
			src_ambient.audio.clip = snd_ambient;
			src_ambient.audio.Play();
			src_ambient.loop = true;
			showChildren(this.speedometer,false);
			showChildren(screen_PressAnyKey,true);
			break;
		
		case "countdown":
			CarCam _cam = (CarCam)UnityEngine.Object.FindObjectOfType(typeof(CarCam));
			// Moves the camera to the last pan point, found by name as CamPan followed by the
			// camera's totalPans.
			_cam.transform.position = GameObject.Find("CamPan"+_cam.totalPans).transform.position;
			break;
		
		case "battle":
			break;
		
		case "race":
			StartCoroutine_Auto(StartRace());
			showChildren(this.speedometer,true);
			break;
		
		case "finish":
			showChildren(this.speedometer,false);
			showChildren(screen_finish,true);
			showChildren(txt_staticInfo.gameObject,true);
			Vector3 _finishPos = screen_finish.transform.localPosition;
			// Places the finish screen at y = -6; Update and FixedUpdate then slide it up until it
			// passes 0.26.
			_finishPos.y = -6;
			screen_finish.transform.localPosition = _finishPos;
			txt_staticInfo.gameObject.active = true;// Components aren't actually deactivated right now, since this doesn't remove children:(
			// Qualification is read from the rank text, so it depends on updateRankTxt having last
			// written "1st".
			if (txt_rank.text == "1st") {
				unlockLevel += 1;
				trackNum += 1;
				// With totalTracks at 4, winning on track 4 sets trackNum back to 1.
				if (trackNum > Game.totalTracks) {trackNum = 1;}
				PlayerPrefs.SetInt("unlockLevel", unlockLevel);
				PlayerPrefs.SetInt("trackNum", trackNum);
				txt_staticInfo.text = "You Qualified for the next Race!";
				print("---FINISHED---");
				print("unlockLevel="+unlockLevel);
				print("trackNum="+trackNum);
			}else {
				PlayerPrefs.SetInt("trackNum", trackNum);
				txt_staticInfo.text = "Failed To Qualify";
			}
			
			finishBox.finish();
			
			screen_finish.gameObject.active = true;
			txt_rank.gameObject.active = false;
			txt_finish_rank.gameObject.active = true;
			txt_finish_rank.text = txt_rank.text;
			
			
			txt_rank.gameObject.active = false;
			txt_finish_time.gameObject.active = true;
			txt_finish_time.text = clockTxt.text;
			clockTxt.gameObject.active = false;
			
			if (txt_finish_topSpeed != null) {
				txt_finish_topSpeed.gameObject.active = true;
				txt_finish_topSpeed.text = car.topMph + " Mph";
			}
			break;
		}
	}
	public virtual void Update () {
		// Escape loads the scene at index Preload.offsetLevelNum, leaving the track.
		if (Input.GetKey("escape")) {
			Application.LoadLevel(Preload.offsetLevelNum);
		}
		if (Input.GetKeyDown(KeyCode.P)) {
			if (!paused) {
				paused = true;
			}else{
				paused = false;
			}
		}
		// timeScale is reapplied every frame, so while this runs any value set elsewhere is
		// overridden.
		if (paused) {
			Time.timeScale = 0F;
		}else{
			Time.timeScale = 1F;
		}
		
		if (Input.GetKeyDown(KeyCode.M)) {
			// muteLevel 0 switches to 1 with the listener on at full volume; 1 switches back to 0
			// with the listener paused and volume 0.
			if (muteLevel == 0) {
				muteLevel = 1;
				AudioListener.pause = false;
				AudioListener.volume = 1;
			}else{
				muteLevel = 0;
				AudioListener.pause = true;
				AudioListener.volume = 0;
			}
		}
		if (mode == "finish"){
			// Both this and FixedUpdate raise the finish screen, here by 0.02 per frame and there
			// by 2 per second of physics time.
			if (screen_finish.transform.localPosition.y < 0.26F) {//clear comp@end of race
				Vector3 _finishPos = screen_finish.transform.localPosition;
				_finishPos.y += 0.02f;
				screen_finish.transform.localPosition = _finishPos;
			}
			if (Input.GetKeyUp("space")) {
				// Loads the scene for trackNum: the next track after a first place, otherwise the
				// same track again.
				Application.LoadLevel(trackNum+Preload.offsetLevelNum);
			}
		}
	}
	
	public virtual void FixedUpdate () {
		// Counts physics steps since the scene started.
		cframe++;
		if (mode == "finish"){
			if (screen_finish.transform.localPosition.y < 0.26F) {//clear comp@end of race
				Vector3 _finishPos = screen_finish.transform.localPosition;
				_finishPos.y += 2*Time.deltaTime;
				screen_finish.transform.localPosition = _finishPos;
			}
		}
	}
	
	public virtual void setLap (int num) {
		// Lap numbers above totalLaps show nothing. With totalLaps 3, setLap(2) shows "Lap 2 of 3"
		// and setLap(3) shows "Final Lap!".
		if (num>totalLaps) return;
		if (num == totalLaps) {
			inform("Final Lap!");
		} else {
			inform("Lap "+num+" of "+totalLaps);
		}
	}
	
	/// <summary>
	/// Shows the text in clr for dur seconds, then every 0.02 s multiplies its alpha and scale by
	/// 0.9 and hides it once the scale magnitude is 0.1 or less. Starting from scale (1,1,1),
	/// magnitude 1.73, that takes 28 shrinks, about 0.56 s. All waits are scaled time, so a pause
	/// freezes the notice.
	/// </summary>
	public virtual IEnumerator inform (string txt,float dur,Color clr) {
		infoTxt.gameObject.active = true;
		Color _color = infoTxt.renderer.material.color;
		_color.a = 100;
		infoTxt.renderer.material.color = _color;
		
		infoTxt.transform.localScale = new Vector3(1,1,1);
		infoTxt.text = txt;
		infoTxt.renderer.material.color = clr;
		yield return new WaitForSeconds(dur);
		while (true) {
			if (infoTxt.renderer.material.color.a > 0){
				_color = infoTxt.renderer.material.color;
				_color.a *= 0.9f;
				infoTxt.renderer.material.color = _color;
			}
			if (infoTxt.transform.localScale.magnitude > 0.1f) {
				infoTxt.transform.localScale = infoTxt.transform.localScale*0.9f;
			}else{
				infoTxt.gameObject.active = false;
				break;
			}
			yield return new WaitForSeconds(0.02f);
		}
	}
	public virtual void inform (string txt, int dur) {
		// These wrappers start the coroutine; calling the IEnumerator overload directly returns an
		// iterator that never runs.
		StartCoroutine_Auto(inform(txt,dur,Color.white));
	}
	public virtual void inform (string txt) {
		StartCoroutine_Auto(inform(txt,1,Color.white));
	}
}
