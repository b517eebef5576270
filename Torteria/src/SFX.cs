/*
 * Shared player of the interface sounds: the tick and the button click. It loads both clips from
 * Resources/Sound itself, since Instance may create it on first use, and plays them once through
 * an AudioSource on its own object.
 */
using UnityEngine;

public class SFX : Torteria.Singleton<SFX>
{
	AudioSource audioSource;
	AudioClip tickClip;
	AudioClip buttonClip;

	protected override void Awake()
	{
		base.Awake();

		audioSource = RegistComponent<AudioSource>();
		tickClip = Resources.Load<AudioClip>("Sound/tick");
		buttonClip = Resources.Load<AudioClip>("Sound/button");
	}

	public void PlayTick()
	{
		audioSource.PlayOneShot(tickClip, 1f);
	}

	public void PlayButton()
	{
		audioSource.PlayOneShot(buttonClip, 1f);
	}
}
