// Stand-in for the Unity engine's WWW (UnityEngine), written from the game's calls; not Unity's code.
// file: URLs are read from disk and http(s): URLs fetched with HttpClient, in the background. A coroutine
// that yields the WWW waits until it is done; meanwhile each frame's check waits up to a frame's length
// (0.02 s) of real time for it, so game time runs about as fast as real time while a download is pending.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task download;
		private byte[] data;
		private string failure;
		private Texture2D tex;

		public WWW(string url)
		{
			this.url = url;
			download = Download(url);
		}

		public string url { get; private set; }
		public bool isDone { get { return download.IsCompleted; } }
		public override bool keepWaiting
		{
			get
			{
				if (!download.IsCompleted) download.Wait(20);
				return !download.IsCompleted;
			}
		}

		/// <summary>Null while loading and on success; the failure text otherwise.</summary>
		public string error { get { return isDone ? failure : null; } }

		/// <summary>
		/// The loaded image: a PNG gives its size; other data gives a blank 8x8 texture. Null while
		/// loading or after a failure.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (!isDone || data == null) return null;
				if (tex == null)
				{
					tex = new Texture2D(8, 8);
					tex.LoadImage(data);
				}
				return tex;
			}
		}

		/// <summary>Encodes a string for a URL: unsafe characters as %XX, a space as '+'.</summary>
		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s);
		}

		private async Task Download(string address)
		{
			try
			{
				if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					data = await File.ReadAllBytesAsync(new Uri(address).LocalPath).ConfigureAwait(false);
				}
				else if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
					|| address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false))
					{
						if (response.IsSuccessStatusCode)
							data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						else
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				else
				{
					failure = "not a file or http(s) address: " + address;
				}
			}
			catch (Exception e)
			{
				failure = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}
}
