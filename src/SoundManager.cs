/*
 * Plays background music and sound effects through two AudioSources on one persistent object,
 * created on demand. Each play or stop call creates that object if none exists, and clips are
 * loaded from Resources once and cached by path. Music changes stop any running fade before
 * starting a new one or setting the volume directly. Pause mutes everything through the global
 * listener volume.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	static SoundManager Instance;
	static AudioSource bgm;
	static AudioSource sfx;
	public static string bgmPlayingClip = string.Empty;
	/// <summary>
	/// These are read only when playback starts, so changing them does not alter a clip already
	/// playing.
	/// </summary>
	public static float bgmSettingVolume = 1f, sfxSettingVolume = 1f;
	public static bool isPause = false;
	
	void Awake()
	{
		Instance = this;
		bgm = gameObject.AddComponent<AudioSource>();
		sfx = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Adding the component runs its Awake at once, which fills Instance, bgm and sfx before
	/// callers use them.
	/// </summary>
	static void CreateInstance()
	{
		var type = typeof(SoundManager);
		var go = new GameObject(type.ToString());
		go.AddComponent(type);
		DontDestroyOnLoad(go);

		const string parentName = "[ELVIVIA]";
		var parent = GameObject.Find(parentName);
		if (parent == null)
		{
			parent = new GameObject(parentName);
		}
		go.transform.parent = parent.transform;
		// Only a root is kept across loads, so the holder is kept with it.
		DontDestroyOnLoad(parent);
	}

	/// <summary>
	/// Steps the volume every 0.1 seconds; a 2-second fade from 0 to 1 takes roughly 20 steps of
	/// about 0.05 each.
	/// </summary>
	static IEnumerator FadeSound(AudioSource source, float from, float to, float duration)
	{
		source.volume = from;
		var timeStep = 0.1f;
		int step = (int)(duration / timeStep);
		var volumeStep = (to - from) / step;
		while (step > 0)
		{
			source.volume += volumeStep;
			step--;
			yield return new WaitForSeconds(timeStep);
		}
	}

	static AudioClip GetClip(string name)
	{
		if (!clips.ContainsKey(name))
		{
			clips[name] = Resources.Load<AudioClip>(name);
		}
		return clips[name];
	}

	public static void Pause(bool mute)
	{
		isPause = mute;
		
		if (isPause)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}
	
	public static void StopBGM(bool fade = false)
	{
		if (Instance == null)
		{
			CreateInstance();
		}
		// A fade still running would step the volume alongside this one.
		Instance.StopAllCoroutines();
		if (fade)
		{
			Instance.StartCoroutine(FadeSound(bgm, bgm.volume, 0, 2f));
		}
		else
		{
			bgm.Pause();
		}
	}

	public static void PlayBGM(string name, bool fade = true)
	{
		if (Instance == null)
		{
			CreateInstance();
		}
		Instance.StopAllCoroutines();
		bgmPlayingClip = name;
		bgm.clip = GetClip(name);
		bgm.loop = true;
		bgm.Play();
		if (fade)
		{
			Instance.StartCoroutine(FadeSound(bgm, 0, bgmSettingVolume, 2f));
		}
		else
		{
			bgm.volume = bgmSettingVolume;
		}
	}

	public static void PlaySFX(string name)
	{
		if (Instance == null)
		{
			CreateInstance();
		}
		// The volume is reapplied on every call, so a changed sfxSettingVolume takes effect from
		// the next effect.
		sfx.volume = sfxSettingVolume;
		sfx.PlayOneShot(GetClip(name));
	}
}
