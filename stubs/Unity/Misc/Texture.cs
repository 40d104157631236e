// Stand-in for the Unity engine's Texture, Texture2D, TextureFormat and Sprite (UnityEngine), written from the game's calls; not Unity's code.
// No pixels are kept: a texture knows its size only. PNG data gives its size from the IHDR header, and
// EncodeToPNG writes a valid PNG of the texture's size with every pixel transparent.
using System;
using System.IO;
using System.IO.Compression;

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

		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, w);
			WriteBigEndian(ihdr, 4, h);
			ihdr[8] = 8; // bit depth; colour type 6 (RGBA), default compression, filter and interlace
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			MemoryStream idat = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + 4 * w]; // filter byte 0, then zero pixels
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		internal static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71
				|| d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
			w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
			h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
			return w > 0 && h > 0;
		}

		private static void WriteBigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			WriteBigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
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
