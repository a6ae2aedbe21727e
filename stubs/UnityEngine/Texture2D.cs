// Stand-in for UnityEngine's Screen, Rect, Texture and Texture2D: nothing is rendered, so a texture stays a blank placeholder.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float yMax
		{
			get { return y + height; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		/// <summary>
		/// Whether the two rectangles share some area; negative sizes count as their mirror.
		/// </summary>
		public bool Overlaps(Rect other, bool allowInverse)
		{
			return Math.Min(x, xMax) < Math.Max(other.x, other.xMax) && Math.Max(x, xMax) > Math.Min(other.x, other.xMax)
				&& Math.Min(y, yMax) < Math.Max(other.y, other.yMax) && Math.Max(y, yMax) > Math.Min(other.y, other.yMax);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Nothing is drawn on screen, so the pixels read stay blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		/// <summary>
		/// A PNG of the blank texture: 8-bit greyscale rows of zeros.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				zlib.Write(new byte[(width + 1) * height], 0, (width + 1) * height);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length - 4; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
				}
			}
			WriteInt(chunk, chunk.Length - 4, (int)~crc);
			png.Write(chunk, 0, chunk.Length);
		}
	}
}
