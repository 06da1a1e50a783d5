// Plain stand-in for the console: the memory arenas' free room and debug switches.
namespace UnityEngine
{
	/// <summary>The console's memory report. The stand-in allocates nothing from the console's arenas, so each
	/// arena reports its whole configured size as its largest free block.</summary>
	public static class WiiPerf
	{
		/// <summary>The first arena's configured size: 24 MiB.</summary>
		internal const uint kMem1Bytes = 24u << 20;
		/// <summary>The second arena's configured size: 64 MiB.</summary>
		internal const uint kMem2Bytes = 64u << 20;

		/// <summary>How many frames of call stack to log with each garbage-collected allocation (0: none). Kept, not used.</summary>
		public static int dumpGCAllocationStacktrace;
		/// <summary>Whether objects' creation and destruction are logged. Kept, not used.</summary>
		public static bool logObjectLifetime;

		/// <summary>The largest free block in arena 1 or 2, in bytes; 0 for any other arena.</summary>
		public static uint GetLargestFreeBlock(int inArena)
		{
			switch (inArena)
			{
				case 1: return kMem1Bytes;
				case 2: return kMem2Bytes;
			}
			return 0;
		}

		/// <summary>Logs the arenas' free room.</summary>
		public static void WriteMemoryAllocationInfo()
		{
			Debug.Log("Memory: MEM1 " + GetLargestFreeBlock(1) + " bytes free, MEM2 " + GetLargestFreeBlock(2) + " bytes free (nothing is allocated from the console's arenas here).");
		}
	}
}
