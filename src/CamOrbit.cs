/*
 * Intro camera move. Each physics step the camera faces the world origin while drifting along x
 * and z, and the mars object spins slowly. Velocity grows while z is negative; once z reaches 0,
 * readyForLogo is set and velocity decays by 2% per step.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class CamOrbit : MonoBehaviour {
	public GameObject mars;
	public GameObject flare;
	[HideInInspector]
	public bool readyForLogo = false;
	
	private Transform tf;
	private float vel = 0;
	
	public virtual void Start () {
		tf = transform;
	}
	
	public virtual void FixedUpdate () {
		if (tf.position.z < 0) {
			vel += 0.0004f;
		}else{
			readyForLogo = true;
			vel *= 0.98f;
		}
		tf.LookAt(new Vector3(0,0,0));
		float x;
		Vector3 v;
		float dx;
		Vector3 w;
		v = tf.localPosition;
		x = tf.localPosition.x+vel;
		v.x = x;
		w = v;
		tf.localPosition = w;
		v = tf.position;
		// z advances four times as far as x each step.
		dx = tf.position.z+vel*4;
		v.z = dx;
		w = v;
		tf.position = w;
		mars.transform.RotateAroundLocal (new Vector3(0,1,0),0.1f*Time.deltaTime);
	}
}
