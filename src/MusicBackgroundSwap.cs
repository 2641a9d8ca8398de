using UnityEngine;

/// <summary>
/// Plays the background music (the AudioSource on this object) unless MUSIC_SOUND is 1.
/// </summary>
public class MusicBackgroundSwap : MonoBehaviour
{
	void Start()
	{
		UpdateMusic();
	}

	public void Swap()
	{
		PlayerPrefs.SetInt("MUSIC_SOUND", PlayerPrefs.GetInt("MUSIC_SOUND", 0) == 0 ? 1 : 0);
		UpdateMusic();
	}

	private void UpdateMusic()
	{
		AudioSource music = GetComponent<AudioSource>();
		if (!music)
			return;

		if (PlayerPrefs.GetInt("MUSIC_SOUND", 0) == 0)
		{
			music.Play();
		}
		else
		{
			music.Stop();
		}
	}
}
