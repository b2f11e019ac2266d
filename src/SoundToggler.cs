/*
 * Holds only a fade time setting and has no behaviour of its own.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class SoundToggler : MonoBehaviour {
	public float fadeTime = 1;
}
