// Plain stand-in for Audio Toolkit's AudioController, written from the game's calls; not the library's code.
// Plays nothing: remembers and prints what is asked to play. Music plays until other music replaces it.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	/// <summary>Every sound and music asked to play, in order.</summary>
	public static readonly List<string> Played = new List<string>();

	/// <summary>The music playing now, or null.</summary>
	public static string CurrentMusic { get; private set; }

	public static void Play(string audioID)
	{
		Played.Add(audioID);
		Debug.Log("[Audio] Play " + audioID);
	}

	public static void Play(string audioID, float volume, float delay, float startTime)
	{
		Played.Add(audioID);
		Debug.Log("[Audio] Play " + audioID + " (volume " + volume + ", delay " + delay + ", start " + startTime + ")");
	}

	public static void PlayMusic(string audioID)
	{
		Played.Add(audioID);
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
		Played.Clear();
		CurrentMusic = null;
	}
}
