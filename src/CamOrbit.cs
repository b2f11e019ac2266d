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
		Vector3 v = tf.localPosition;
		v.x += vel;
		tf.localPosition = v;
		v = tf.position;
		// z advances four times as far as x each step.
		v.z += vel*4;
		tf.position = v;
		mars.transform.RotateAroundLocal (new Vector3(0,1,0),0.1f*Time.deltaTime);
	}
}
