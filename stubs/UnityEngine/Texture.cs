// Stand-in for Unity's Texture and Texture2D: sizes only; EncodeToPNG gives a valid blank PNG of that size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, width);
			PutInt(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int i = 0; i < height; i++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}
}
