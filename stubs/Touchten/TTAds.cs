// Plain stand-in for the maker's platform SDK ads (Touchten.Ads.TTAds), written from the game's calls; not the SDK's code.
// Keeps state in memory and prints what it is asked. Cache makes a format ready at once and answers success; Show plays a
// ready ad at once, calls its callbacks in order (opened/reward, then closed) and leaves the format not ready (Cache again);
// Show of a format that is not ready calls only the failure callback, if any (the banner answers failure).
using System;
using UnityEngine;

namespace Touchten.Ads
{
	public class AdsError
	{
		public string Message { get; private set; }
		internal AdsError(string message) { Message = message; }
	}

	public class AdsResult : EventArgs
	{
		public bool IsSuccess { get; private set; }
		public AdsError Error { get; private set; }
		internal AdsResult(string error) { IsSuccess = error == null; Error = error == null ? null : new AdsError(error); }
	}

	public class AdsReward
	{
	}

	public static class TTAds
	{
		static void Log(string msg) { Debug.Log("[TTAds] " + msg); }

		/// <summary>Caches the format and answers success.</summary>
		static void CacheFormat(string name, ref bool ready, EventHandler<AdsResult> callback)
		{
			Log("Cache " + name);
			ready = true;
			if (callback != null)
				callback(name, new AdsResult(null));
		}

		/// <summary>Returns true when the ad was shown (and uses up the cache); false after calling onFailed.</summary>
		static bool ShowFormat(string name, ref bool ready, Action<AdsResult> onFailed)
		{
			if (!ready) {
				Log("Show " + name + ": not ready");
				if (onFailed != null)
					onFailed(new AdsResult(name + " not ready"));
				return false;
			}
			Log("Show " + name);
			ready = false;
			return true;
		}

		public static class Interstitial
		{
			static bool ready;
			public static bool IsInterstitialReady { get { return ready; } }

			public static void Cache(EventHandler<AdsResult> callback) { CacheFormat("Interstitial", ref ready, callback); }

			public static void Show(Action onOpened = null, Action onClosed = null, Action<AdsResult> onFailed = null)
			{
				if (!ShowFormat("Interstitial", ref ready, onFailed)) return;
				if (onOpened != null) onOpened();
				if (onClosed != null) onClosed();
			}
			internal static void Reset() { ready = false; }
		}

		public static class Video
		{
			static bool ready;
			public static bool IsVideoReady { get { return ready; } }

			public static void Cache(EventHandler<AdsResult> callback) { CacheFormat("Video", ref ready, callback); }

			public static void Show(Action onOpened = null, Action onClosed = null, Action<AdsResult> onFailed = null)
			{
				if (!ShowFormat("Video", ref ready, onFailed)) return;
				if (onOpened != null) onOpened();
				if (onClosed != null) onClosed();
			}
			internal static void Reset() { ready = false; }
		}

		public static class RewardedVideo
		{
			static bool ready;
			public static bool IsRewardedVideoReady { get { return ready; } }

			public static void Cache(EventHandler<AdsResult> callback) { CacheFormat("RewardedVideo", ref ready, callback); }

			/// <summary>Watched to the end: onReward, then onClosed.</summary>
			public static void Show(Action<AdsReward> onReward = null, Action onClosed = null, Action<AdsResult> onFailed = null)
			{
				if (!ShowFormat("RewardedVideo", ref ready, onFailed)) return;
				if (onReward != null) onReward(new AdsReward());
				if (onClosed != null) onClosed();
			}
			internal static void Reset() { ready = false; }
		}

		public static class Banner
		{
			static bool ready;

			public static void Cache(EventHandler<AdsResult> callback) { CacheFormat("Banner", ref ready, callback); }

			public static void Show(EventHandler<AdsResult> callback)
			{
				bool shown = ShowFormat("Banner", ref ready, null);
				if (callback != null)
					callback("Banner", new AdsResult(shown ? null : "Banner not ready"));
			}

			public static void Destroy()
			{
				Log("Destroy Banner");
				ready = false;
			}
			internal static void Reset() { ready = false; }
		}

		public static void Reset()
		{
			Interstitial.Reset();
			Video.Reset();
			RewardedVideo.Reset();
			Banner.Reset();
		}
	}
}
