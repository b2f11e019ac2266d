/*
 * Tracks streaming of the level one index past preloadLevelNum (the static offsetLevelNum adds 1)
 * and writes its percentage to a GUIText. Once that level can be loaded, it sets readyToRun and
 * loads the level only when runAutomatically is set. With preloadLevelNum 0 it shows an intro
 * instead, where a left click runs page script.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class Preload : MonoBehaviour
{
	public int preloadLevelNum = 0;
	public bool runAutomatically = false;
	[HideInInspector]
	public bool readyToRun = false;
	public GameObject bgImg;
	public GameObject logoBottom;
	public GameObject logoIntro;
	[System.NonSerialized]
	[HideInInspector]
	public static int offsetLevelNum = 1;
	private bool showingLogoIntro = false;
	private float percLoaded = 0;
	[HideInInspector]
	public GUIText progText;
	public virtual void Awake ()
	{
		progText = (GUIText)(GameObject.Find ("progText").GetComponent (typeof(GUIText)));
		progText.gameObject.active = false;
		// Level 0 is the intro case: the background and logos are hidden, and Update skips all
		// streaming work.
		if (preloadLevelNum == 0) {
			showingLogoIntro = true;
			bgImg.renderer.enabled = false;
			logoBottom.renderer.enabled = false;
			logoIntro.gameObject.active = false;
		} else
			showingLogoIntro = false;
	}
	
	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.01f);
	}

	public virtual void Update ()
	{
		if (showingLogoIntro) {
			if (Input.GetMouseButtonUp (0))
				Application.ExternalEval ("window.open('http://studio.example', '_top');");
		} else {
			// A progress of exactly 1 means the level is fully streamed, so the text keeps its
			// last value. For example, 0.437 becomes 43.7, which is floored to "43%".
			if (Application.GetStreamProgressForLevel (preloadLevelNum + offsetLevelNum) != 1) {
				percLoaded = Application.GetStreamProgressForLevel (preloadLevelNum + offsetLevelNum) * 100;
				progText.text = RuntimeServices.op_Addition (Mathf.Floor (percLoaded), "%");
			}
			// readyToRun is left for other code to read, since a load happens here only when
			// runAutomatically is set.
			if (Application.CanStreamedLevelBeLoaded (preloadLevelNum  + offsetLevelNum)) {
				readyToRun = true;
				if (runAutomatically)
					Application.LoadLevel (preloadLevelNum + offsetLevelNum);
			}
		}
	}
}
