/*
 * Wraps one AudioSource; Play leaves an already playing track running.
 */
using UnityEngine;

public class Music : ISSingleton<Music>
{
	[SerializeField]
	private AudioSource music;

	void Start ()
	{
		
	}

	public void Play()
	{
		if (!music.isPlaying)
		{
			music.Play();
		}
	}

	public void Stop()
	{
		music.Stop();
	}
}
