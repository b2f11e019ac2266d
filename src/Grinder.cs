/*
 * Hazard that, when it collides with an object carrying a Car component, passes itself, including
 * impactForce, to that car's grind.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class Grinder : MonoBehaviour {
	public float impactForce = 30000F;
	
	public virtual void Start () {
	}
	
	public virtual void onTriggerEnter (Collider col) {
		print(col.gameObject);		
	}
	
	public virtual void OnCollisionEnter (Collision col) {
		Car car = (Car) col.gameObject.GetComponent(typeof(Car));
		if (car) {
			car.grind(this);
		}
	}
}
