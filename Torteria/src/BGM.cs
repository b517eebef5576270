/*
 * Fades background music on its AudioSource. Play starts playback and raises the volume toward 0.3
 * at 1 per second, which takes about 0.3 seconds. Stop lowers it the same way and stops the source
 * once it is near silent.
 */
using UnityEngine;

public class BGM : MonoBehaviour
{
	[HideInInspector]
	public static	BGM	Instance = null;

	AudioSource	player;

	bool	isShow;

	const	float	speed = 1f;

	const	float	maxVolume = 0.3f;

	void	Awake ()
	{
		Instance = this;	
	}
	
	void	Start ()
	{
		player = GetComponent<AudioSource>();
	}

	public	void	Play ()
	{
		isShow = true;

		player.Play();
	}
	
	public	void	Stop ()
	{
		isShow = false;
	}

	// Update is called once per frame
	void	Update ()
	{
		if(isShow)
		{
			if(player.volume < maxVolume)
				player.volume = Mathf.Clamp( player.volume + Time.deltaTime * speed, 0, maxVolume );
		}

		else
		{
			if(player.volume > 0.00001f)
				player.volume = Mathf.Clamp( player.volume - Time.deltaTime * speed, 0, maxVolume );
			else
			{
				if(player.isPlaying == true)
					player.Stop();
			}
		}
	}
}
