/*
 * Runs the pre-race sequence as one coroutine. It puts the game in pan mode and waits for a full
 * key press and release. It then switches to countdown with the instruction screen, waits for
 * another press and release, hides the screens and moves the main camera behind and above the car.
 * After an optional flag animation, it steps the lights with sounds, sets race mode on the third
 * step and destroys itself. Meanwhile FixedUpdate sinks the light object during the count and
 * slides it back once racing starts.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Stoplight : MonoBehaviour
{
	private Game g;
	public float countTime = 2.0f;
	public Light redLight;
	public Light yellowLight;
	public Light greenLight;
	public GameObject FlagGirl;
	public GameObject FlagGirlBody;
	public GameObject FlagStick;
	private int cCount = 0;
	private bool isActive = false;
	public AudioClip snd_ignition;
	public AudioClip snd_Count;
	public AudioClip snd_Go;
	public AudioClip snd_Gunshot;
	private AudioSource snd;
	public virtual void Awake ()
	{
		// The flag figure stays hidden until the camera has been placed in Start.
		if (FlagGirlBody) {
			FlagGirlBody.active = false;
			FlagStick.active = false;
		}
		
	}

	public virtual IEnumerator Start ()
	{
		g = (Game)(UnityEngine.Object.FindObjectOfType (typeof(Game)));
		// In authoring the light steps shrink to 0.5 seconds and the three-second flag wait is
		// skipped.
		if (g.inAuthoring)
			countTime = 0.5f;
		Light[] lights = new Light[] {
			redLight,
			yellowLight,
			greenLight
		};
		snd = (AudioSource)(gameObject.AddComponent (typeof(AudioSource)));
		g.setMode ("pan");
		// Waiting for a press and then a release makes one key press advance exactly one stage, so
		// a held key cannot skip both stages.
		while (!Input.anyKey)
			yield return new WaitForSeconds (0.01f);
		while (Input.anyKey)
			yield return new WaitForSeconds (0.01f);
		g.setMode ("countdown");
		g.showChildren (g.screen_inst, true);
		g.showChildren (g.screen_title.gameObject, false);
		while (!Input.anyKey)
			yield return new WaitForSeconds (0.01f);
		while (Input.anyKey)
			yield return new WaitForSeconds (0.01f);
		g.showChildren (g.screen_PressAnyKey, false);
		g.showChildren (g.screen_inst, false);
		g.showChildren (g.txt_staticInfo.gameObject, false);
		g.showChildren (g.screen_title.gameObject, false);
		Camera cam = Camera.main;
		Car car = g.car;
		cam.transform.position = car.transform.position - car.transform.forward * 3;
		Vector3 position = cam.transform.position;
		position.y = car.transform.position.y + 4;
		cam.transform.position = position;
		MonoBehaviour.print (RuntimeServices.op_Addition (RuntimeServices.op_Addition (RuntimeServices.op_Addition (RuntimeServices.op_Addition (RuntimeServices.op_Addition ("MOVE cam behind car:", cam), ":"), car), ":"), cam.transform.position));
		if (FlagGirl != null) {
			FlagGirlBody.active = true;
			FlagStick.active = true;
			FlagGirl.animation.Play ();
			if (!g.inAuthoring)
				yield return new WaitForSeconds (3);
		}
		isActive = true;
		// The test increments cCount, so the body runs with 1, 2, 3 and 4. Steps 1 and 2 play the
		// count sound (step 1 also plays ignition), step 3 plays go and gunshot and starts the
		// race, and step 4 only waits.
		while (cCount++ < 4) {
			if (cCount == 1)
				snd.audio.PlayOneShot (snd_ignition);
			if (cCount < 3)
				snd.audio.PlayOneShot (snd_Count);
			else if (cCount == 3) {
				snd.audio.PlayOneShot (snd_Go);
				snd.audio.PlayOneShot (snd_Gunshot);
				g.setMode ("race");
			}
			// Red, yellow and green light in turn, each switching off the one before, and step 4
			// changes no light.
			if (cCount < 4) {
				lights[cCount - 1].gameObject.active = true;
				if (cCount > 1)
					lights[cCount - 2].gameObject.active = false;
			}
			yield return new WaitForSeconds (countTime);
		}
		// The flag figure is removed one second after the last step, and the stoplight object is
		// removed at once.
		if (FlagGirl)
			UnityEngine.Object.Destroy (FlagGirl.gameObject, 1);
		UnityEngine.Object.Destroy (gameObject);
		
	}

	public virtual void FixedUpdate ()
	{
		if (!isActive)
			return;
		// From step 3 the object moves 0.1 back in local z every physics step until it is
		// destroyed. Before that it sinks 0.1 per step until local y reaches -0.8.
		if (cCount >= 3) {
			Vector3 localPosition = transform.localPosition;
			localPosition.z -= 0.1f;
			transform.localPosition = localPosition;
		} else if (!(transform.localPosition.y <= -0.8f)) {
			Vector3 localPosition = transform.localPosition;
			localPosition.y -= 0.1f;
			transform.localPosition = localPosition;
		}
	}
}
