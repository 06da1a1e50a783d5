// Plain stand-in for the engine: a data file loaded from Resources.
using System.Text;

namespace UnityEngine
{
	/// <summary>A data file's bytes and text.</summary>
	public class TextAsset : Object
	{
		internal byte[] mBytes = new byte[0];

		/// <summary>The file's bytes.</summary>
		public byte[] bytes { get { return mBytes; } }
		/// <summary>The file's text (UTF-8).</summary>
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }
	}
}
