/*
 * Rollover button that switches to fullscreen at the display's current resolution when clicked,
 * then hides itself.
 */
using System;
using UnityEngine;

	[Serializable]
public class btn_fullscreen : MonoBehaviour
{
	private Game g;
	
	public Texture btnTexture;
	public Texture btnTextureOV; //On MouseOver
	
	public virtual void Start()
	{
		renderer.material.mainTexture = btnTexture;
		g = ((Game)(UnityEngine.Object.FindObjectOfType(typeof(Game))));
	}

	public virtual void OnMouseEnter()
	{
		renderer.material.mainTexture = btnTextureOV;
	}

	public virtual void OnMouseExit()
	{
		renderer.material.mainTexture = btnTexture;
	}

	public virtual void OnMouseUp()
	{		
		renderer.material.mainTexture = btnTexture;
		
		// Uses the desktop resolution so the switch keeps the native size.
		Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		// Deactivating removes the button after one use.
		gameObject.active = false;
	}

}
