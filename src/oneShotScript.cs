/*
 * Plays a random clip from sounds each time the object is enabled. Pitch is set randomly between
 * 0.7 and 1.3 unless randomizePitch is cleared.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class oneShotScript : MonoBehaviour
{
	public virtual void OnEnable()
	{
		PlaySound();
	}

	public virtual void PlaySound()
	{
		if (this.randomizePitch)
		{
			this.audio.pitch = UnityEngine.Random.Range(0.7f, 1.3f);
		}
		this.audio.PlayOneShot(this.sounds[UnityEngine.Random.Range(0, this.sounds.Length)]);
	}

	public virtual void Main()
	{
	}

	public oneShotScript()
	{
		randomizePitch = true;
	}

	public AudioClip[] sounds;

	public bool randomizePitch;
}
