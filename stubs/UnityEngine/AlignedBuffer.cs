// Plain stand-in for the console: a block of memory aligned for NAND transfers.
using System;

namespace UnityEngine
{
	/// <summary>A block of memory that the console's NAND reads into and writes from. Its size is rounded up
	/// to the alignment, as the console's aligned allocations are; it starts zeroed.</summary>
	public sealed class AlignedBuffer
	{
		/// <summary>The console's memory arenas.</summary>
		public enum Memory
		{
			/// <summary>The first, smaller arena.</summary>
			MEM1 = 1,
			/// <summary>The second, larger arena.</summary>
			MEM2 = 2,
		}

		internal readonly byte[] mData;
		internal readonly Memory mMemory;

		/// <summary>A zeroed buffer of that many bytes (rounded up to the alignment) in that arena.</summary>
		public AlignedBuffer(int inSize, Memory inMemory, int inAlignment)
		{
			if (inSize < 0) throw new ArgumentOutOfRangeException(nameof(inSize));
			if (inAlignment <= 0 || (inAlignment & (inAlignment - 1)) != 0) throw new ArgumentException("The alignment must be a power of two.", nameof(inAlignment));
			mData = new byte[(inSize + inAlignment - 1) / inAlignment * inAlignment];
			mMemory = inMemory;
		}

		internal AlignedBuffer(byte[] inData, Memory inMemory)
		{
			mData = inData;
			mMemory = inMemory;
		}

		/// <summary>The buffer's size in bytes.</summary>
		internal int Length { get { return mData.Length; } }

		/// <summary>Copies count bytes from the source, starting at sourceIndex, into the buffer at bufferIndex.</summary>
		public void CopyFrom(byte[] inSource, int inSourceIndex, int inBufferIndex, int inCount)
		{
			Array.Copy(inSource, inSourceIndex, mData, inBufferIndex, inCount);
		}

		/// <summary>Copies the buffer's first count bytes into the destination, starting at destinationIndex.</summary>
		public void CopyTo(byte[] inDestination, int inDestinationIndex, int inCount)
		{
			Array.Copy(mData, 0, inDestination, inDestinationIndex, inCount);
		}
	}
}
