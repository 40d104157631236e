// Plain stand-in for ProCamera2D's shake extension (Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake), written from the
// game's calls; not the library's code. Shakes nothing: prints which preset shakes.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DShake
	{
		public static readonly ProCamera2DShake Instance = new ProCamera2DShake();

		public void ShakeUsingPreset(string presetName)
		{
			Debug.Log("[ProCamera2DShake] ShakeUsingPreset " + presetName);
		}
	}
}
