// Plain stand-in for ProCamera2D's shake extension (Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake), written from the
// game's calls; not the library's code. Shakes nothing: remembers and prints which preset shakes.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DShake
	{
		public static readonly ProCamera2DShake Instance = new ProCamera2DShake();

		/// <summary>Every preset shaken, in order.</summary>
		public static readonly List<string> Shakes = new List<string>();

		public void ShakeUsingPreset(string presetName)
		{
			Shakes.Add(presetName);
			Debug.Log("[ProCamera2DShake] ShakeUsingPreset " + presetName);
		}

		public static void Reset()
		{
			Shakes.Clear();
		}
	}
}
