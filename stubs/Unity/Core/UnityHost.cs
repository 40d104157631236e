// The host side of the Unity engine stand-in: what a player build's engine would do (scenes, resources, frames,
// input, pause/quit), driven by the example program and the tests; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class UnityHost
	{
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		// Scenes get build indices in registration order; build adds the scene's objects (Awake runs after it returns).
		public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// What Resources.Load returns for the path. A GameObject becomes an asset (a prefab), outside the scene.
		public static void RegisterResource(string path, Object asset)
		{
			var go = asset as GameObject ?? (asset as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.isAsset = true;
			Resources.assets[path] = asset;
		}

		// A prefab root: never active in the scene, so its components get no messages until it is instantiated.
		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		// Opens a scene now (the first one), without waiting for a frame.
		public static void LoadScene(int index) { Engine.LoadSceneNow(index); }

		// One frame of 0.02 s.
		public static void Step() { Engine.Step(); }

		// Runs frames until this much unscaled time has passed.
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.FrameTime - 1e-6);
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		public static void KeyDown(KeyCode key) { Input.Press(key); }
		public static void KeyUp(KeyCode key) { Input.Release(key); }

		// The app goes to the background (true) or comes back (false).
		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", new object[] { paused }); }

		// The app ends: OnApplicationQuit, then PlayerPrefs are written.
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// Live scene objects (not destroyed, not assets), in creation order.
		public static List<GameObject> AllObjects
		{
			get { return Engine.objects.FindAll(go => !go.destroyed && !go.transform.root.gameObject.isAsset); }
		}

		// Tears the world down for a fresh start: objects (OnDisable only, so handlers of static events are removed), scenes,
		// resources, logs, clock, input, Random, PlayerPrefs cache, and the state the other stand-ins keep.
		public static void Reset()
		{
			Engine.Reset();
			Physics.Reset();
			DG.Tweening.DOTween.Reset();
			UniRx.TimerDriver.Reset();
			AndroidJavaClass.Reset();
			Touchten.Ads.TTAds.Reset();
			Fentaza.Analytics.TTAnalytics.Reset();
			Fentaza.IAP.TTIAP.Reset();
			Touchten.Social.TTSocial.Reset();
			Fentaza.PackageChecker.PackageChecker.Reset();
			KadoSaku.Api.KS.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
			AudioController.Reset();
			Resources.assets.Clear();
			Logs.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Random.Reseed(1);
			PlayerPrefs.DropCache();
		}
	}
}
