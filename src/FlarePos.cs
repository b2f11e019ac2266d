/*
 * Keeps the object at the world offset from the main camera recorded at Start, so it follows the
 * camera's movement but not its rotation.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class FlarePos : MonoBehaviour {
	private Transform tf;
	private Vector3 pos;
	
	public virtual void Start () {
		tf = transform;
		pos = transform.position - Camera.main.transform.position;
	}
	
	public virtual void Update () {
		tf.position = Camera.main.transform.position+pos;
	}
}
