// Plain stand-in for Audio Toolkit's AudioController, written from the game's calls; not the library's code.
// Plays nothing: prints what is asked to play. Music plays until other music replaces it.
using UnityEngine;

public static class AudioController
{
	/// <summary>The music playing now, or null.</summary>
	public static string CurrentMusic { get; private set; }

	public static void Play(string audioID)
	{
		Debug.Log("[Audio] Play " + audioID);
	}

	public static void Play(string audioID, float volume, float delay, float startTime)
	{
		Debug.Log("[Audio] Play " + audioID + " (volume " + volume + ", delay " + delay + ", start " + startTime + ")");
	}

	public static void PlayMusic(string audioID)
	{
		CurrentMusic = audioID;
		Debug.Log("[Audio] PlayMusic " + audioID);
	}

	/// <summary>True for the music playing now (sound effects are not tracked as playing).</summary>
	public static bool IsPlaying(string audioID)
	{
		return audioID != null && audioID == CurrentMusic;
	}

	public static void Reset()
	{
		CurrentMusic = null;
	}
}
