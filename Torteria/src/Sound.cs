/*
 * Shared one-shot sound player: PlayOnce plays a clip once at a volume through an AudioSource on
 * its own object, leaving any sound already playing to finish.
 */
using UnityEngine;

namespace Torteria
{
	public class Sound : Singleton<Sound>
	{
		public void PlayOnce(AudioClip clip, float volume)
		{
			RegistComponent<AudioSource>().PlayOneShot(clip, volume);
		}
	}
}
