// Plain stand-in for the engine: a 2D texture, blank; PNG encoding gives a blank image of its size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>A 2D texture (blank).</summary>
	public class Texture2D : Texture
	{
		private readonly TextureFormat mFormat = TextureFormat.ARGB32;

		/// <summary>A blank placeholder.</summary>
		public Texture2D() { }

		/// <summary>A blank texture of that size.</summary>
		public Texture2D(int inWidth, int inHeight) { mWidth = inWidth; mHeight = inHeight; }

		/// <summary>A blank texture of that size and format.</summary>
		public Texture2D(int inWidth, int inHeight, TextureFormat inFormat, bool inMipmaps) : this(inWidth, inHeight) { mFormat = inFormat; }

		/// <summary>The pixel format.</summary>
		public TextureFormat format { get { return mFormat; } }

		/// <summary>Reads pixels from the screen: nothing is drawn here, so it stays blank.</summary>
		public void ReadPixels(Rect inSource, int inX, int inY) { }

		/// <summary>Takes the pixels set (none are kept).</summary>
		public void Apply() { }

		/// <summary>A PNG file of a blank (black) image of the texture's size.</summary>
		public byte[] EncodeToPNG()
		{
			int channels = mFormat == TextureFormat.RGB24 ? 3 : 4;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, mWidth); WriteInt(header, 4, mHeight);
			header[8] = 8; header[9] = (byte)(channels == 3 ? 2 : 6);
			Chunk(png, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + mWidth * channels];
				for (int y = 0; y < mHeight; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] inBuffer, int inAt, int inValue)
		{
			inBuffer[inAt] = (byte)(inValue >> 24); inBuffer[inAt + 1] = (byte)(inValue >> 16);
			inBuffer[inAt + 2] = (byte)(inValue >> 8); inBuffer[inAt + 3] = (byte)inValue;
		}

		private static void Chunk(Stream inPng, string inType, byte[] inData)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, inData.Length);
			inPng.Write(len, 0, 4);
			byte[] typed = new byte[4 + inData.Length];
			for (int i = 0; i < 4; i++) typed[i] = (byte)inType[i];
			Array.Copy(inData, 0, typed, 4, inData.Length);
			inPng.Write(typed, 0, typed.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(len, 0, (int)~crc);
			inPng.Write(len, 0, 4);
		}
	}
}
