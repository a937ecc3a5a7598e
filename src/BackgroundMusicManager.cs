/*
 * Starts the looping background track on its AudioSource when SoundManager allows music and
 * nothing is playing, and stops it when music is off; while it plays, a new call changes nothing.
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour
{
	public static BackgroundMusicManager Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}

	public void UpdateMusic()
	{
		AudioSource audio_source = GetComponent<AudioSource>();
		if (!SoundManager.Instance.IsPlayBackgroundMusic)
		{
			audio_source.Stop();
		}
		else if (!audio_source.isPlaying)
		{
			audio_source.clip = Resources.Load("Sounds/background") as AudioClip;
			audio_source.loop = true;
			audio_source.Play();
		}
	}
}
