// Plain stand-in for the console: a remote's battery and speaker report.
namespace UnityEngine
{
	/// <summary>A remote's battery and speaker report, as WiiInput.GetPadInfo read it.</summary>
	public sealed class WiiPadInfo
	{
		/// <summary>How the request went: None once read, NoData when no remote is connected.</summary>
		public WiiErrorStatus asyncResult { get; internal set; }
		/// <summary>Whether the batteries are low (never here: the stand-in's batteries stay full).</summary>
		public bool lowBattery { get; internal set; }
		/// <summary>Whether sound streamed to the remote's speaker is running out (never here: no sound is streamed).</summary>
		public bool soundBufferNearEmpty { get; internal set; }
	}
}
