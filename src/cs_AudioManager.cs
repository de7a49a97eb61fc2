using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays every sound on its own object named "Audio: " + the clip's name; the music source is
/// "Audio: BGM". Music volume follows updateSound.
/// </summary>
public class cs_AudioManager : cs_Singleton<cs_AudioManager>
{
	public static float BGMVol = 0.4f;
	public static float SFXVol = 0.3f;

	AudioSource music;
	List<AudioSource> musicLoops = new List<AudioSource>();

	AudioSource NewSource(string objectName, AudioClip clip, float volume)
	{
		AudioSource source = new GameObject(objectName).AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		return source;
	}

	/// <summary>
	/// A one-shot, removed once the clip has played; a missing clip plays nothing.
	/// </summary>
	public void Play(AudioClip clip, float volume)
	{
		if (clip == null)
			return;
		AudioSource source = NewSource("Audio: " + clip.name, clip, volume);
		source.Play();
		Destroy(source.gameObject, clip.length);
	}

	public void PlayLoop(AudioClip clip, float volume, float startTime, bool isMusic)
	{
		if (clip == null)
			return;
		AudioSource source = NewSource("Audio: " + clip.name, clip, volume);
		source.loop = true;
		source.time = startTime;
		source.Play();
		if (isMusic)
			musicLoops.Add(source);
	}

	/// <summary>
	/// The one music source: its clip is replaced and played from startTime.
	/// </summary>
	public void PlayMusic(AudioClip clip, float volume, float startTime)
	{
		if (music == null)
			music = NewSource("Audio: BGM", clip, volume);
		music.clip = clip;
		music.volume = volume;
		music.loop = true;
		music.time = startTime;
		music.Play();
	}

	public void StopSound(AudioSource source)
	{
		source.Stop();
		musicLoops.Remove(source);
		Destroy(source.gameObject);
	}

	public void updateSound(float volume)
	{
		if (music != null)
			music.volume = volume;
		foreach (AudioSource source in musicLoops)
		{
			if (source != null)
				source.volume = volume;
		}
	}
}
