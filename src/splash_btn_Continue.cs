/*
 * Continue button on the splash screen, enabled only when saved progress exists. Clicking slides
 * the menu and a loading image, waits until the camera's Preload reports ready, then loads the
 * saved track's level, shifted by Preload's offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
[RequireComponent (typeof (AudioSource))]
public class splash_btn_Continue : MonoBehaviour
{
	public string parentSiteURL = "QuadaRia.com";
	public GameObject loadingImg;
	
	public Texture btnTexture;
	public Texture btnTextureOV; //On MouseOver
	
	public AudioClip snd_Hover;
	public AudioClip snd_MouseUp;
	
	public bool isActive;
	
	private int unlockLevel;
	private int trackNum = 1;
	
	public virtual void Start()
	{
		renderer.material.mainTexture = btnTexture;
		// read saved PrefData, if any
		try
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so a first run reads 0 and leaves
			// the button disabled.
			unlockLevel = PlayerPrefs.GetInt("unlockLevel");
		}
		catch (Exception e)
		{
			print (e.ToString());
			unlockLevel = 0;
		}
		
		// While isActive is false the button stays grey and every mouse handler returns early.
		if ( unlockLevel > 0 )
		{
			isActive = true;
		}
		else
		{
			renderer.material.color = Color.grey;
		}
		
		try
		{
			trackNum = PlayerPrefs.GetInt("trackNum");
		}
		catch (Exception e)
		{
			print (e.ToString());
		}
		
		// track zero will give us conflicting array indices
		if ( trackNum == 0 )
		{
			print ("initialize trackNum for first time!");
			trackNum = 1; // force to minimum valid track choice
			PlayerPrefs.SetInt("trackNum",trackNum);
		}
	}

	public virtual void OnMouseEnter()
	{
		if ( ! ( isActive ) )  return;
		
		audio.PlayOneShot(snd_Hover);
		renderer.material.mainTexture = btnTextureOV;
	}

	public virtual void OnMouseExit()
	{
		if ( ! ( isActive ) ) return;
		
		renderer.material.mainTexture = btnTexture;
	}

	public virtual IEnumerator OnMouseUp()
	{
		if ( ! ( isActive ) ) yield break;
		
		print ("ContinueBtn.OnMouseUp:  trackNum=" + trackNum);
		print ("ContinueBtn.OnMouseUp:  unlockLevel=" + unlockLevel);
		
		audio.PlayOneShot(snd_MouseUp);
		renderer.material.mainTexture = btnTexture;
		
		// Each 0.04-second step moves the parent 0.4 and the loading image 0.2 until the image
		// reaches -0.2; e.g. from -1.0 that takes four steps.
		while (true)
		{
			Vector3 parentPos = transform.parent.transform.localPosition;
			parentPos.x = parentPos.x + 0.4f; // move left
			transform.parent.transform.localPosition = parentPos;
			// Once the image is in place the progress text shows, but the parent keeps sliding
			// each step until readyToRun.
			if (loadingImg.transform.localPosition.x >= -0.2f)
			{
				((Preload)(
					(Camera.main).GetComponent(typeof(Preload))
				)).progText.gameObject.active = true;
				
		       	if (((Preload)(
		       		(Camera.main).GetComponent(typeof(Preload))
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
		
		// Reads the stored track again just before loading instead of the value cached in Start.
		trackNum = PlayerPrefs.GetInt("trackNum");

		print ("trackNum=" + trackNum);
		print ("Preload.offsetLevelNum=" + Preload.offsetLevelNum);
		print ("LOADING:" + (trackNum + Preload.offsetLevelNum));
		
		Application.LoadLevel(trackNum + Preload.offsetLevelNum);
		// splash.assets is #2, first track is #3, so add offset.
		// we should never use this btn in race mode
	}

}
