// Plain stand-in for the console: reading and writing the game's files on the console's NAND memory.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>The game's files on the console's NAND memory, which here are files in the save folder
	/// (NVDirectory.home). Each call is a coroutine for the caller to yield on; the work is done when the
	/// coroutine starts, so it has ended by the time the caller goes on. Results: CheckFile sets mFileCheck;
	/// WiiLoadNVFile fills _Buffer; a save writes the whole buffer; NANDMemoryRequiredCheck, when the NAND is
	/// short of room, puts the game's frame update (WiiFrameUpdate, found by name) into its NAND error state.
	/// Failures are logged as errors.</summary>
	public class WiiNVFileAccess : MonoBehaviour
	{
		/// <summary>The NAND's unit of room, as the console's data management counts it: 128 KiB.</summary>
		internal const int kBlockBytes = 128 * 1024;
		/// <summary>The room the NAND has for this game, in blocks (a configured size, not a measured one).</summary>
		internal static int mCapacityBlocks = 2048;
		/// <summary>How many files the NAND takes for this game (a configured count).</summary>
		internal static int mCapacityFiles = 4096;

		/// <summary>What the last WiiLoadNVFile read, padded with zeros to whole blocks.</summary>
		public AlignedBuffer _Buffer;
		/// <summary>The save's banner, written into the banner file.</summary>
		public Texture2D _Banner;
		/// <summary>The save's icons, written into the banner file.</summary>
		public Texture2D[] _Icons;
		/// <summary>Whether the file that the last CheckFile asked about exists.</summary>
		public bool mFileCheck;

		/// <summary>Looks at the NAND: makes the game's folder if it is missing and logs the room in use.</summary>
		public IEnumerator WiiGetNVStatus()
		{
			try
			{
				Directory.CreateDirectory(NVDirectory.home);
				Used(out int blocks, out int files);
				Debug.Log("NAND: " + NVDirectory.home + " holds " + files + " files, " + blocks + " of " + mCapacityBlocks + " blocks used.");
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogError("NAND: the folder " + NVDirectory.home + " can't be used: " + e.Message);
			}
			yield break;
		}

		/// <summary>Sets mFileCheck to whether the file exists.</summary>
		public IEnumerator CheckFile(string inPath)
		{
			mFileCheck = File.Exists(inPath);
			Debug.Log("NAND: " + Path.GetFileName(inPath) + (mFileCheck ? " found." : " not found."));
			yield break;
		}

		/// <summary>Checks that the NAND has room for that many more blocks and files. When it has not, the
		/// game is put into its NAND error state with the message for too few blocks (NAND_02) or too many
		/// files (NAND_03), both of which send the player to the console's data management.</summary>
		public IEnumerator NANDMemoryRequiredCheck(int inBlocks, int inFiles)
		{
			Used(out int blocks, out int files);
			int freeBlocks = mCapacityBlocks - blocks, freeFiles = mCapacityFiles - files;
			if (inBlocks > freeBlocks)
			{
				Debug.LogError("NAND: " + inBlocks + " blocks needed, " + freeBlocks + " free.");
				ReportNandError("NAND_02");
			}
			else if (inFiles > freeFiles)
			{
				Debug.LogError("NAND: " + inFiles + " files needed, room for " + freeFiles + " more.");
				ReportNandError("NAND_03");
			}
			else Debug.Log("NAND: room for " + inBlocks + " blocks and " + inFiles + " files (" + freeBlocks + " blocks free).");
			yield break;
		}

		/// <summary>Reads the file into _Buffer, padded with zeros to whole blocks. A missing or unreadable
		/// file gives one block of zeros, which the game's loader rejects.</summary>
		public IEnumerator WiiLoadNVFile(string inPath)
		{
			byte[] content = null;
			try { content = File.ReadAllBytes(inPath); }
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogError("NAND: " + Path.GetFileName(inPath) + " can't be read: " + e.Message);
			}
			int length = content == null ? 0 : content.Length;
			byte[] data = new byte[Blocks(Math.Max(length, 1)) * kBlockBytes];
			if (content != null) Array.Copy(content, data, length);
			_Buffer = new AlignedBuffer(data, AlignedBuffer.Memory.MEM2);
			if (content != null) Debug.Log("NAND: read " + Path.GetFileName(inPath) + " (" + length + " bytes).");
			yield break;
		}

		/// <summary>Writes the whole buffer as the file, making the file if it is missing.</summary>
		public IEnumerator WiiSaveNVFile(string inPath, AlignedBuffer inBuffer)
		{
			Write(inPath, inBuffer.mData, true);
			yield break;
		}

		/// <summary>Writes the whole buffer over the file, which must exist already: a missing file is an error
		/// and nothing is written.</summary>
		public IEnumerator WiiSaveNVFileOnly(string inPath, AlignedBuffer inBuffer)
		{
			Write(inPath, inBuffer.mData, false);
			yield break;
		}

		/// <summary>Writes the banner file (banner.bin) that the console's data management shows for the save:
		/// here the names of the banner and the icons, one a line, since art is not shipped.</summary>
		public IEnumerator WiiNVCreateBannerFile()
		{
			StringBuilder text = new StringBuilder();
			text.Append("banner ").Append(_Banner ? _Banner.name : "").Append('\n');
			if (_Icons != null)
				foreach (Texture2D icon in _Icons) text.Append("icon ").Append(icon ? icon.name : "").Append('\n');
			Write(Path.Combine(NVDirectory.home, "banner.bin"), Encoding.UTF8.GetBytes(text.ToString()), true);
			yield break;
		}

		/// <summary>Writes the bytes as the file, through a temporary file so that a failed write leaves the
		/// old file whole; only an existing file unless inCreate, and only if the NAND has the room.</summary>
		private static void Write(string inPath, byte[] inData, bool inCreate)
		{
			string name = Path.GetFileName(inPath);
			bool exists = File.Exists(inPath);
			if (!exists && !inCreate)
			{
				Debug.LogError("NAND: " + name + " doesn't exist: not written.");
				return;
			}
			Used(out int blocks, out int files);
			int more = Blocks(inData.Length) - (exists ? Blocks(new FileInfo(inPath).Length) : 0);
			if (blocks + more > mCapacityBlocks || (!exists && files + 1 > mCapacityFiles))
			{
				Debug.LogError("NAND: no room to write " + name + ": not written.");
				return;
			}
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(inPath)));
				string temporary = inPath + ".tmp";
				File.WriteAllBytes(temporary, inData);
				File.Move(temporary, inPath, true);
				Debug.Log("NAND: wrote " + name + " (" + inData.Length + " bytes).");
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogError("NAND: " + name + " can't be written: " + e.Message);
			}
		}

		/// <summary>The blocks that that many bytes take.</summary>
		private static int Blocks(long inBytes) { return (int)((inBytes + kBlockBytes - 1) / kBlockBytes); }

		/// <summary>The blocks and files in use in the game's folder.</summary>
		private static void Used(out int outBlocks, out int outFiles)
		{
			outBlocks = outFiles = 0;
			if (!Directory.Exists(NVDirectory.home)) return;
			foreach (string file in Directory.EnumerateFiles(NVDirectory.home, "*", SearchOption.AllDirectories))
			{
				outFiles++;
				outBlocks += Blocks(new FileInfo(file).Length);
			}
		}

		/// <summary>Puts the game's frame update into its NAND error state with that message, as the console's
		/// NAND check does (the class and its pWiiMessage and pWiiState are found by name).</summary>
		private static void ReportNandError(string inMessage)
		{
			Type frame = Driver.FindType("WiiFrameUpdate");
			PropertyInfo message = frame?.GetProperty("pWiiMessage", BindingFlags.Public | BindingFlags.Static);
			PropertyInfo state = frame?.GetProperty("pWiiState", BindingFlags.Public | BindingFlags.Static);
			if (message == null || state == null || !message.PropertyType.IsEnum || !state.PropertyType.IsEnum) return;
			if (!Enum.TryParse(message.PropertyType, inMessage, out object messageValue)
				|| !Enum.TryParse(state.PropertyType, "NANDERROR", out object stateValue)) return;
			message.SetValue(null, messageValue);
			state.SetValue(null, stateValue);
		}
	}
}
