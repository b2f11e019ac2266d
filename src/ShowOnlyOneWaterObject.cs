/*
 * Keeps exactly one of two water renderers drawn: the near one while something is inside this
 * trigger, the far one otherwise. Awake applies the initial near flag from the inspector.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class ShowOnlyOneWaterObject : MonoBehaviour {
	public GameObject nearWaterObject;
	public GameObject farWaterObject;
	public bool near = false;
	
	public virtual void Awake () {
		UpdateVisibility();
	}
	
	public virtual void OnTriggerEnter () {
		near = true;
		UpdateVisibility();
	}
	
	public virtual void OnTriggerExit () {
		near = false;
		UpdateVisibility();
	}
	
	public virtual void UpdateVisibility () {
		nearWaterObject.renderer.enabled = near;
		farWaterObject.renderer.enabled = !near;
	}
}
