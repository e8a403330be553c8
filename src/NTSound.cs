using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named sound effect with its own AudioSource. GetSound gives the one sound of a name (names are
/// case-insensitive, so "Tap" and "tap" are one); the effects volume is kept in PlayerPrefs like
/// NTMusic's and applied to every sound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class NTSound : MonoBehaviour
{
	private static readonly Dictionary<string, NTSound> sounds = new Dictionary<string, NTSound>(StringComparer.OrdinalIgnoreCase);
	private static readonly List<NTSound> live = new List<NTSound>();

	[SerializeField] private float _localVolume = 1;
	private AudioSource _audio;

	public AudioSource audioSource
	{
		get
		{
			if (_audio == null)
			{
				_audio = GetComponent<AudioSource>();
			}
			return _audio;
		}
	}

	public static float volume
	{
		get
		{
			return PlayerPrefs.GetFloat("sound_volume", 1f);
		}

		set
		{
			PlayerPrefs.SetFloat("sound_volume", Mathf.Clamp01(value));
			PlayerPrefs.Save();
			ApplyMusicVolume();
		}
	}

	/// <summary>
	/// Re-applies the volumes to every live sound; called when a volume changes.
	/// </summary>
	public static void ApplyMusicVolume()
	{
		foreach (NTSound sound in live)
		{
			if (sound != null)
			{
				sound.audioSource.volume = volume * sound._localVolume;
			}
		}
	}

	public static NTSound GetSound(string name)
	{
		NTSound sound;
		if (sounds.TryGetValue(name, out sound) && sound != null)
		{
			return sound;
		}
		GameObject holder = new GameObject("Sound " + name);
		DontDestroyOnLoad(holder);
		holder.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("sounds/" + name);
		sound = holder.AddComponent<NTSound>();
		sound.audioSource.playOnAwake = false;
		sounds[name] = sound;
		return sound;
	}

	void Awake()
	{
		live.Add(this);
		audioSource.volume = volume * _localVolume;
	}

	void OnDestroy()
	{
		live.Remove(this);
	}

	public static void PlayOneShot(string name)
	{
		GetSound(name).PlayOneShot();
	}

	public void Play()
	{
		audioSource.Play();
	}

	public void Stop()
	{
		audioSource.Stop();
	}

	public void PlayOneShot()
	{
		audioSource.PlayOneShot(audioSource.clip);
	}
}
