// Plain stand-in for the maker's platform SDK core (Fentaza.Core.TTCore), written from the game's calls; not the SDK's code.
// Init answers success at once and starts KadoSaku's auto-login attempt, which ends without an account 0.5 s of game time later.
using System;
using UnityEngine;

namespace Fentaza.Core
{
	public static class TTCore
	{
		public static void Init(Action<bool, Exception> callback)
		{
			Debug.Log("[TTCore] Init");
			KadoSaku.Api.KS.Internal_StartAutoLogin();
			if (callback != null)
				callback(true, null);
		}
	}
}
