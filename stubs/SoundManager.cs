// Stand-in for the SoundManager audio plugin: no sound is played. It keeps the SFX groups and clips
// and the sound connections (a level's BGM clips) it is given, what is played (the current
// connection and clip, the last SFX) and the volumes, and logs.
using System.Collections.Generic;
using UnityEngine;

public class SoundConnection
{
	public string level;
	public List<AudioClip> soundsToPlay;

	public SoundConnection(string level, AudioClip[] clips)
	{
		this.level = level;
		soundsToPlay = new List<AudioClip>(clips);
	}
}

public static class SoundManager
{
	static readonly HashSet<string> groups = new HashSet<string>();
	static readonly Dictionary<string, string> sfxClips = new Dictionary<string, string>();
	static readonly List<SoundConnection> connections = new List<SoundConnection>();

	public static string CurrentLevel { get; private set; }
	public static string CurrentClip { get; private set; }
	public static string LastSFX { get; private set; }
	public static float Volume { get; private set; } = 1f;
	public static float VolumeMusic { get; private set; } = 1f;
	public static float VolumeSFX { get; private set; } = 1f;

	/// <summary>There is no audio data here: the clip is a silent one named clipname.</summary>
	public static AudioClip Load(string clipname, string path)
	{
		return new AudioClip { name = clipname };
	}

	public static bool GroupNameIsValid(string group) { return groups.Contains(group); }

	public static void CreateSFXGroup(string group) { groups.Add(group); }

	public static bool ClipNameIsValid(string clipname) { return sfxClips.ContainsKey(clipname); }

	public static void SaveSFX(AudioClip clip, string group) { sfxClips[clip.name] = group; }

	public static SoundConnection GetSoundConnectionForThisLevel(string level)
	{
		return connections.Find(c => c.level == level);
	}

	public static int SoundConnectionsContainsThisLevel(string level)
	{
		return connections.FindIndex(c => c.level == level);
	}

	public static void RemoveSoundConnectionForLevel(string level)
	{
		connections.RemoveAll(c => c.level == level);
	}

	public static void AddSoundConnection(SoundConnection connection) { connections.Add(connection); }

	public static void PlayConnection(string level)
	{
		SoundConnection connection = GetSoundConnectionForThisLevel(level);
		if (connection == null)
		{
			Debug.LogWarning("SoundManager: no sound connection " + level);
			return;
		}
		CurrentLevel = level;
		CurrentClip = connection.soundsToPlay.Count > 0 ? connection.soundsToPlay[0].name : null;
		Debug.Log("SoundManager: BGM " + level + " (" + CurrentClip + ")");
	}

	public static void PlaySFX(string clipname)
	{
		if (!ClipNameIsValid(clipname)) Debug.LogWarning("SoundManager: no SFX clip " + clipname);
		LastSFX = clipname;
		Debug.Log("SoundManager: SFX " + clipname);
	}

	public static void SetVolume(float volume)
	{
		Volume = volume;
		Debug.Log("SoundManager: volume " + volume);
	}

	public static void SetVolumeMusic(float volume)
	{
		VolumeMusic = volume;
		Debug.Log("SoundManager: music volume " + volume);
	}

	public static void SetVolumeSFX(float volume)
	{
		VolumeSFX = volume;
		Debug.Log("SoundManager: SFX volume " + volume);
	}
}
