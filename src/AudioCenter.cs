using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 音效中心：按名字或id播放 Resources/Audio 下的音效
/// 场景里没有时第一次使用自动创建（切换场景不销毁）
/// </summary>
public class AudioCenter : MonoBehaviour
{
	//音效音量 0~1
	public static float audioSoundVolume = 1f;
	//音乐音量 0~1
	public static float audioMusicVolume = 1f;

	private static AudioCenter _instance;

	public static AudioCenter instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AudioCenter");
				go.AddComponent<AudioCenter>();
			}
			return _instance;
		}
	}

	//音效名 -> id（界面上配的音效第一次用到时登记）
	public AudioIdDictionary audioIdDic = new AudioIdDictionary();

	//播放音效的AudioSource
	public AudioSource soundAudioSource;

	private Dictionary<int, AudioClip> clipDic = new Dictionary<int, AudioClip>();

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		if (soundAudioSource == null)
		{
			soundAudioSource = GetComponent<AudioSource>();
		}
		if (soundAudioSource == null)
		{
			soundAudioSource = gameObject.AddComponent<AudioSource>();
		}
		foreach (string soundName in Enum.GetNames(typeof(AudioSoundType)))
		{
			audioIdDic.Add(soundName, (int)Enum.Parse(typeof(AudioSoundType), soundName));
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	private AudioClip getClip(int id)
	{
		if (!clipDic.ContainsKey(id))
		{
			clipDic.Add(id, Resources.Load<AudioClip>("Audio/" + audioIdDic.getName(id)));
		}
		return clipDic[id];
	}

	/// <summary>
	/// 按名字播放音效
	/// </summary>
	public static void playSound(string soundName)
	{
		playSound(instance.audioIdDic[soundName], audioSoundVolume);
	}

	/// <summary>
	/// 按id播放音效
	/// </summary>
	public static void playSound(int soundId, float volume)
	{
		AudioCenter center = instance;
		if (volume <= 0f || center.audioIdDic.getName(soundId) == null)
		{
			return;
		}
		AudioClip clip = center.getClip(soundId);
		if (clip == null)
		{
			return;
		}
		center.soundAudioSource.clip = clip;
		center.soundAudioSource.volume = volume;
		center.soundAudioSource.Play();
	}

	/// <summary>
	/// 音效名到id的表，没登记的名字（界面上配的音效）第一次用到时登记
	/// </summary>
	public class AudioIdDictionary : Dictionary<string, int>
	{
		public new int this[string soundName]
		{
			get
			{
				if (!ContainsKey(soundName))
				{
					Add(soundName, Count);
				}
				return base[soundName];
			}
		}

		public string getName(int id)
		{
			foreach (KeyValuePair<string, int> item in this)
			{
				if (item.Value == id)
				{
					return item.Key;
				}
			}
			return null;
		}
	}
}
