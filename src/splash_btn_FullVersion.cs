/*
 * Button that opens an external page in the browser's top window. Hover and click do nothing while
 * a Game in race mode exists.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (AudioSource))] 
public class splash_btn_FullVersion : MonoBehaviour
{
	private Game g;
	
	public Texture btnTexture;
	public Texture btnTextureOV; //On MouseOver
	public String levelToLoad;
	
	public AudioClip soundhover;
	public AudioClip beep;
	
	public bool QuitButton = false;
	
	public virtual void Start()
	{
		renderer.material.mainTexture = btnTexture;
		g = ((Game)(UnityEngine.Object.FindObjectOfType(typeof(Game))));
	}

	public virtual void OnMouseEnter()
	{
		if ( g != null && g.mode == "race" ) return;
		
		// The hover sound is optional; a missing clip just skips it.
		if (soundhover != null)
			audio.PlayOneShot(soundhover);
		renderer.material.mainTexture = btnTextureOV;
	}

	public virtual void OnMouseExit()
	{
		renderer.material.mainTexture = btnTexture;
	}

	public virtual void OnMouseUp()
	{
		if ( g != null && g.mode == "race" ) return;
		
		audio.PlayOneShot(beep);
		renderer.material.mainTexture = btnTexture;
		
		 // Runs JavaScript in the hosting web page; '_top' replaces the whole page rather than a
		 // frame.
		 Application.ExternalEval("window.open('http://quadaria.com', '_top');");

	}

}
