/*
 * New Game button on the splash screen. Clicking resets saved progress to the first track, slides
 * the menu and loading image until the camera's Preload reports ready, then loads the first
 * track's level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
[RequireComponent (typeof (AudioSource))] 
public class splash_btn_NewGame : MonoBehaviour
{
	public GameObject loadingImg;
	
	public Texture btnTexture;
	public Texture btnTextureOV; //On MouseOver
	
	public AudioClip soundhover;
	public AudioClip beep;
	
	public virtual void Start()
	{
		renderer.material.mainTexture = btnTexture;
	}

	public virtual void OnMouseEnter()
	{
		audio.PlayOneShot(soundhover);
		renderer.material.mainTexture = btnTextureOV;
	}

	public virtual void OnMouseExit()
	{
		renderer.material.mainTexture = btnTexture;
	}

	public virtual IEnumerator OnMouseUp()
	{		
		audio.PlayOneShot(beep);
		renderer.material.mainTexture = btnTexture;
		// Overwrites any saved progress, so Continue later starts from track 1 as well.
		PlayerPrefs.SetInt("unlockLevel", 1);
		PlayerPrefs.SetInt("trackNum", 1);

		while (true)
		{
			Vector3 parentPos = transform.parent.transform.localPosition;
			// Here the parent moves 0.2 per step, the same speed as the loading image.
			parentPos.x = parentPos.x + 0.2f; // move left
			transform.parent.transform.localPosition = parentPos;
			// Once the image reaches -0.2 it stops, the progress text shows, and the loop waits
			// for readyToRun.
			if (loadingImg.transform.localPosition.x >= -0.2f)
			{
				((Preload)(
					( UnityEngine.Camera.main ).GetComponent(typeof(Preload))
				)).progText.gameObject.active = true;
		       	if (((Preload)(
		       		(UnityEngine.Camera.main).GetComponent(typeof(Preload))
		       	)).readyToRun)
		       	{
		       		break;
		       	}
			}
			else
       		{
				Vector3 loadingPos = loadingImg.transform.localPosition;
				loadingPos.x = loadingPos.x + 0.2f;
				loadingImg.transform.localPosition = loadingPos;
			}
			yield return new WaitForSeconds(0.04f);
		}
		
		// Level 1 plus the offset matches the trackNum of 1 written above.
		Application.LoadLevel(1+Preload.offsetLevelNum);
		// splash.assets is #2, first track is #3, so add offset.
	}
}
