using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class oneShotScript : MonoBehaviour
{
	public virtual void OnEnable()
	{
		PlaySound();
		return;
	}

	public virtual void PlaySound()
	{
		if (this.randomizePitch)
		{
			// Pitch is set on the shared AudioSource and stays until the next call.
			this.audio.pitch = UnityEngine.Random.Range((float) 0.7f, 1.3f);
		}
		// The int Range upper bound is exclusive, so any clip can play. An empty sounds array
		// throws here.
		this.audio.PlayOneShot(this.sounds[UnityEngine.Random.Range(0, global::UnityScript.Lang.Extensions.get_length(this.sounds))]);
		return;
	}

	public virtual void Main()
	{
		return;
	}

	public oneShotScript()
	{
		randomizePitch = true;
	}

	public AudioClip[] sounds;

	public bool randomizePitch;
}
