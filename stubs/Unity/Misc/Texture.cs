// Stand-in for the Unity engine's Texture, Texture2D, TextureFormat and Sprite (UnityEngine), written from the game's calls; not Unity's code.
// No pixels are kept: a texture knows its size only. PNG data gives its size from the IHDR header.
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		/// <summary>Takes the size of PNG data and returns true; other data leaves the texture as it is and returns false.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadPngSize(data, out w, out h)) return false;
			m_Width = w;
			m_Height = h;
			return true;
		}

		/// <summary>No pixels are kept, so reading the screen and applying are no-ops.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>No pixels are kept, so there is nothing to encode: empty data.</summary>
		public byte[] EncodeToPNG() { return new byte[0]; }

		internal static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71
				|| d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
			w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
			h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
			return w > 0 && h > 0;
		}
	}

	public class Sprite : Object
	{
		private Sprite() { }

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (ReferenceEquals(texture, null)) throw new ArgumentNullException("texture");
			return new Sprite { texture = texture, name = texture.name };
		}
	}
}
