/*
 * The car's sounds, on its root object. Crash plays the crash clip once at the volume that
 * CrashController works out from the impact.
 */
using UnityEngine;

[System.Serializable]
public class SoundController : MonoBehaviour {
	public AudioClip crashSound;
	private AudioSource snd;
	
	public virtual void Awake () {
		snd = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
	}
	
	public virtual void Crash (float strength) {
		snd.PlayOneShot(crashSound, strength);
	}
}
