// Plain stand-in for the maker's platform SDK social sharing (Touchten.Social.TTSocial), written from the game's calls; not the
// SDK's code. Each PostImage keeps the post in memory (Posts), prints it and answers success.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Touchten
{
	public interface IActionResult
	{
		bool IsSuccess { get; }
		bool Cancelled { get; }
		string Error { get; }
	}
}

namespace Touchten.Social
{
	public class SocialPost
	{
		public string Network;
		public string Text;
		public Texture2D Image;
	}

	public class SocialNetwork
	{
		class Result : IActionResult
		{
			public bool IsSuccess { get { return true; } }
			public bool Cancelled { get { return false; } }
			public string Error { get { return null; } }
		}

		readonly string name;
		internal SocialNetwork(string name) { this.name = name; }

		public void PostImage(string text, Texture2D image, Action<IActionResult> callback)
		{
			TTSocial.Posts.Add(new SocialPost { Network = name, Text = text, Image = image });
			Debug.Log("[TTSocial] " + name + " PostImage \"" + text + "\"");
			if (callback != null)
				callback(new Result());
		}
	}

	public static class TTSocial
	{
		public static readonly SocialNetwork Facebook = new SocialNetwork("Facebook");
		public static readonly SocialNetwork Twitter = new SocialNetwork("Twitter");
		public static readonly SocialNetwork Instagram = new SocialNetwork("Instagram");

		/// <summary>Every post made, in order.</summary>
		public static readonly List<SocialPost> Posts = new List<SocialPost>();

		public static void Reset()
		{
			Posts.Clear();
		}
	}
}

namespace Touchten.NativeToast
{
	// Named by the game only in using lines; no members are used.
}
