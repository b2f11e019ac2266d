/*
 * Billboard that faces the main camera every frame and grows with distance to stay readable. At
 * 100 units away the scale is 1 + 1.5 = 2.5.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class Healthbar : MonoBehaviour {
	private Transform cam;
	private Transform tf;
	
	public virtual void Start () {
		tf = transform;
		cam = Camera.main.transform;
	}
	
	public virtual void Update () {
		float dist = 1+Vector3.Distance(cam.position,tf.position)*0.015f;
		transform.localScale = new Vector3(dist,dist,dist);
		transform.LookAt(cam.position);
		// After LookAt, turns the object -90 degrees about its y axis, so its x axis rather than
		// its z axis points at the camera.
		transform.Rotate(new Vector3(0,-90,0));
	}
}
