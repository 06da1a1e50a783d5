// Plain stand-in for the console: the game's folder on the console's NAND memory.
namespace UnityEngine
{
	/// <summary>The game's folder on the console's NAND memory: here, the save folder.</summary>
	public static class NVDirectory
	{
		/// <summary>The game's own NAND folder (Driver.pSavePath); files are named home + "/" + name.</summary>
		public static string home { get { return Driver.pSavePath; } }
	}
}
