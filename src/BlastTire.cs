/*
 * Each tire object removes itself six seconds after it starts, and Main does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BlastTire : MonoBehaviour
{
	public virtual void Start ()
	{
		UnityEngine.Object.Destroy (gameObject, 6);
		
	}

	public virtual void Main ()
	{
	}
}
