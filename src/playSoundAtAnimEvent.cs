using UnityEngine;

[System.Serializable]	//mark as a serializable type
[RequireComponent(typeof(AudioSource))]
public class playSoundAtAnimEvent : MonoBehaviour {	//derive from base class
	
	public AudioClip snd;
	
	/// <summary>
	/// Called by name from an animation event, so renaming it breaks that event.
	/// </summary>
	public void PlayTheSound() {
		audio.PlayOneShot (snd);
	}
	
	public void Main() {			//called first time object is touched
		
	}		
}
