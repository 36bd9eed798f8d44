using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class setVolume : MonoBehaviour
{
	/* Flag for using for -settings- menu flow. Whether the current object is music or sfx
	 */
	public bool isMusic;
	
	/* The object consisting of the settings variables
	 */
	public settingsScript settings;
	
	/* Acquire all of the settings from the -!!!Settings- Game Object
	 */
	public void Awake()
	{
		// Needs an object named "!!!Settings" with a settingsScript in the scene.
		GameObject settingsObj = GameObject.Find("!!!Settings");
		settings = settingsObj.GetComponent(typeof(settingsScript)) as settingsScript;
		
		SetVol();
	}
	
	/* Reapply the volume whenever the object is enabled
	 */
	public void OnEnable() {
		// Picks up volume changes made while this object was disabled.
		SetVol();
	}
	
	/* If on the music button, call setVol for music, otherwise for sfx
	 */
	public void SetVol () {
		// Both values are kept in [0, 1] by settingsScript.
		if (isMusic) audio.volume = settings.mVol;
		else audio.volume = settings.sVol;
	}
}
