using System;
using UnityEngine;

[Serializable]
public class settingsScript : MonoBehaviour
{
	/* Variable for antiAliasing settings. 0 = off; 2,4,8 are x2, x4, x8 respectively
	 */
	public int AA;
	
	/* Default variables for volumes of music and sfx
	 */
	public float mVol = 0.6f, sVol = 0.9f;
	
	/* Ensures that settings are never destroyed; however, there can only be max 1 "settings".
	 * If another appears, destroy it. Also Call LoadSettings() to acquire all settings from PlayerPrefs
	 */
	public void Awake() {
		GameObject[] settings = GameObject.FindGameObjectsWithTag("settings");
		// Needs the "settings" tag. Destroy takes effect only at the end of the frame, so a
		// duplicate still runs LoadSettings below.
		if (settings.Length > 1) Destroy(gameObject);
		
		LoadSettings();
		
		DontDestroyOnLoad(transform.gameObject);
		
	}
	
	/* Lowering music volume.
	 */
	public void LowerMVol () {
		// Steps by 0.1, and a leftover below 0.1 snaps to 0, so float drift never goes negative.
		// For example, 0.6 goes to 0.5.
		if (mVol >= .1f) mVol -= .1f;
		else mVol = 0;
		
		UpdateVolumes();
	}
	
	/* Raising music volume.
	 */
	public void RaiseMVol () {
		if (mVol <= .9f) mVol += .1f;
		else mVol = 1;
		
		UpdateVolumes();
	}
	
	/* For the -settings- menu, the pressing of enter lowers the volume; at the bottom it toggles 0<->1
	 */
	public void EnterMVol () {
		// Enter steps down. A small leftover above 0 goes to 0 first, and only an exact 0 wraps to
		// 1.
		if (mVol >= .1f) mVol -= .1f;
		else if (mVol == 0) mVol = 1;
		else mVol = 0;
		
		UpdateVolumes();
	}
	
	/* same as for LowerVol, but for SFX.
	 */
	public void LowerSVol () {
		if (sVol >= .1f) sVol -= .1f;
		else sVol = 0;
		
		UpdateVolumes();
	}
	
	/* same as for RaiseVol, but for SFX.
	 */
	public void RaiseSVol () {
		if (sVol <= 0.9f) sVol += .1f;
		else sVol = 1;
		
		UpdateVolumes();
	}
	
	/* same as for EnterVol, but for SFX.
	 */
	public void EnterSVol () {
		if (sVol >= .1f) sVol -= .1f;
		else if (sVol == 0) sVol = 1;
		else sVol = 0;
		
		UpdateVolumes();
	}
	
	/* When any of the volumes are changed, make sure that all volumes that reference
	 * this settingsScript is changed. Done so by calling SetVol on all volume objects
	 */
	public void UpdateVolumes() {
		var volumes = FindObjectsOfType(typeof(setVolume)) as setVolume[];
		foreach (var volume in volumes) volume.SetVol();
	}
	
	/* Saves the settings by putting all of the settings into PlayerPrefs
	 */
	public void SaveSettings() {
		// Stores the current QualitySettings level, not the value in the AA field.
		AA = QualitySettings.antiAliasing;
		
		PlayerPrefs.SetInt("antiA", AA);
		PlayerPrefs.SetFloat("musicV", mVol);
		PlayerPrefs.SetFloat("sfxV", sVol);
	}
	
	/*Loads the settings by Load each individual setting, given a default value
	 */
	public void LoadSettings() {
		// The volume fallbacks match the field defaults, while the anti-aliasing fallback is 4.
		AA = PlayerPrefs.GetInt("antiA", 4);
		mVol = PlayerPrefs.GetFloat("musicV", .6f);
		sVol = PlayerPrefs.GetFloat("sfxV", .9f);
		
		LoadAA();
		CheckVol();
	}
	
	/* Changes the AA quality level in QualitySettings. If somehow the PlayerPref
	 * equated to some improper variables for antiA(where anti isn't in [0, 2, 4, 8]), set AA to default.
	 */
	public void LoadAA() {
		// An unsupported stored value turns anti-aliasing off. It does not use the load default of
		// 4, and the AA field keeps the bad value.
		if (AA == 0 || AA == 2 || AA == 4 || AA == 8) QualitySettings.antiAliasing = AA;
		else QualitySettings.antiAliasing = 0;
	}
	
	/* if somehow mVol and/or sVol received improper variable(outside of the interval [0, 1; resets them to the default]
	 */
	public void CheckVol() {
		// An out-of-range value falls back to the same defaults LoadSettings uses.
		if (mVol > 1 || mVol < 0) mVol = .6f;
		if (sVol > 1 || sVol < 0) sVol = .9f;
	}
}
