/*
 * Finish-line effect. Start hides four effect objects, and finish, which Game calls when the race
 * ends, plays the finish sound and shows them.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class FinishBox : MonoBehaviour {
	private Game g;
	public AudioClip finishSnd;
	public bool isLanded = false;
	public GameObject ps1;
	public GameObject ps2;
	public GameObject ps3;
	public GameObject ps4;
	private int cTiresLanded = 0;
	
	public virtual void Start () {
		g = (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));
		ps1.active = false;
		ps2.active = false;
		ps3.active = false;
		ps4.active = false;
	}
	
	public virtual void finish () {
		audio.PlayOneShot(finishSnd);
		ps1.active = true;
		ps2.active = true;
		ps3.active = true;
		ps4.active = true;
	}
}
