/*
 * During race mode, each frame turns the needle from a reset rotation by the car's scaled speed.
 * It shows the speed padded to three digits and keeps the highest value both in a second text and
 * on the Car.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class speedometer : MonoBehaviour
{
	private Game g;
	private Car car;
	public float sensitivity = 1.6f;
	public float needleSensitivity = 1.2f;
	private TextMesh speedTxt;
	private TextMesh topSpeedTxt;
	private float mph = 0;
	private float topMph = 0;
	public virtual void Start ()
	{
		g = (Game)(UnityEngine.Object.FindObjectOfType (typeof(Game)));
		car = (Car)(GameObject.FindGameObjectWithTag ("Player").GetComponent (typeof(Car)));
		speedTxt = (TextMesh)(GameObject.Find ("speedTxt").GetComponent (typeof(TextMesh)));
		topSpeedTxt = (TextMesh)(GameObject.Find ("topSpeedTxt").GetComponent (typeof(TextMesh)));
	}

	public virtual void Update ()
	{
		// Outside race mode the needle and both texts keep their last state.
		if (g.mode != "race")
			return;
		transform.localRotation = Quaternion.identity;
		// Speed is the rigidbody's velocity magnitude times sensitivity, floored to whole units.
		mph = Mathf.Floor (car.rigidbody.velocity.magnitude * sensitivity);
		transform.Rotate (0, -180 + mph * needleSensitivity, 0);
		string s = RuntimeServices.op_Addition (string.Empty, mph);
		// Padding works like this: 7 shows as "007", 42 as "042", and 150 stays unchanged.
		if (!(mph >= 10))
			s = RuntimeServices.op_Addition ("00", mph);
		else if (!(mph >= 100))
			s = RuntimeServices.op_Addition ("0", mph);
		speedTxt.text = s;
		// topMph only grows, so its text changes only on a new maximum.
		if (!(topMph >= mph)) {
			topMph = mph;
			topSpeedTxt.text = RuntimeServices.op_Addition (string.Empty, topMph);
		}
		car.topMph = topMph;
		
	}
}
