/*
 * A lazily created singleton that survives scene loads and plays sound effects through six
 * channels, each with its own cooldown timer and enabled flag. Update adds smoothDeltaTime to
 * every channel timer. A play request passes only if the timer has reached the channel's last
 * cooldown and the channel is enabled; it then stores the new cooldown and restarts the timer.
 * Awake creates the channels and applies the saved MUSIC_EFFECTS setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundEffectPlayer : MonoBehaviour
{
	private static SoundEffectPlayer _player = null;
	private Dictionary<SoundEffectChannels, PlayChannel> _channels = new Dictionary<SoundEffectChannels, PlayChannel>();

	public static SoundEffectPlayer Instance
	{
		get
		{
			if (_player == null)
			{
				GameObject Container = new GameObject("SoundEffectPlayer");
                _player = Container.AddComponent<SoundEffectPlayer>();
                DontDestroyOnLoad(Container);
			}
			return _player;
		}
	}

	public void Awake()
	{
		// Channels are created by casting 0 to 5 to SoundEffectChannels.
		for (int i = 0; i < 6; i++)
		{
			_channels[(SoundEffectChannels) i] = new PlayChannel();
		}
		// A stored 0, or no value, enables every channel; any other value disables them all.
		SetChannelsMuted(PlayerPrefs.GetInt("MUSIC_EFFECTS", 0) == 0);
	}

	public void PlayWithCooldown(float cooldown, AudioClip clip, SoundEffectChannels channel, float volume)
	{
		PlayWithCooldown(cooldown, clip, channel, Vector3.zero, volume);
	}
	public void PlayWithCooldown(float cooldown, AudioClip clip, SoundEffectChannels channel)
	{
		PlayWithCooldown(cooldown, clip, channel, Vector3.zero, 1f);
	}
	public void PlayWithCooldown(float cooldown, AudioClip clip, SoundEffectChannels channel, Vector3 position, float volume)
	{
		if (clip == null)
		{
			Debug.LogWarning("Trying to play null-sound in channel " + channel);
			return;
		}
		
		bool allowedToPlay = false;
		if (_channels[channel].Timer >= _channels[channel].Cooldown && _channels[channel].enabled)
		{
			allowedToPlay = true;
		}
		
		if (allowedToPlay)
		{
			AudioSource.PlayClipAtPoint(clip, position, volume);
			// The stored cooldown belongs to the sound just played: with 0.5, the channel stays
			// blocked for about half a second, whatever cooldown the next request passes.
			_channels[channel].Cooldown = cooldown;
            _channels[channel].Timer = 0;
		}
	}

    /// <summary>
    /// Plays a randomly chosen audio source from a list if the channel's cooldown has passed.
    /// </summary>
    /// <param name="cooldown">Cooldown.</param>
    /// <param name="list">List.</param>
    /// <param name="channel">Channel.</param>
    public void PlayWithCooldownRandomSource(float cooldown, AudioSource[] list, SoundEffectChannels channel, float volume = 1f)
    {
        bool allowedToPlay = false;
        if (_channels[channel].Timer >= _channels[channel].Cooldown && _channels[channel].enabled)
        {
            allowedToPlay = true;
        }
        if (allowedToPlay)
        {
            int i = UnityEngine.Random.Range(0, list.Length);
            list[i].volume = volume;
            list[i].Play();
            _channels[channel].Cooldown = cooldown;
            _channels[channel].Timer = 0;
        }
    }



	/// <summary>
	/// A missing channel is created before its flag is set.
	/// </summary>
	public void SetChannelMuted(SoundEffectChannels channel, bool enabled)
	{
		if (!_channels.ContainsKey(channel))
		{
			_channels[channel] = new PlayChannel();
		}
		_channels[channel].enabled = enabled;
	}

	public void SetChannelsMuted(bool enabled)
	{
		for (int i = 0; i < 6; i++)
		{
			_channels[(SoundEffectChannels)i].enabled = enabled;
		}
	}

	void Update()
	{
		foreach(PlayChannel channel in _channels.Values)
		{
			channel.Timer += Time.smoothDeltaTime;
		}
	}

	public class PlayChannel
	{
		public float Cooldown;
		/// <summary>
		/// Starting at 0.1 with a cooldown of 0 lets the first request on a channel play.
		/// </summary>
		public float Timer = 0.1f;
		public bool enabled = true;
	}
}
