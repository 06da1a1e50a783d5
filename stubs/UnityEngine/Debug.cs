// Plain stand-in for the engine: the log.
namespace UnityEngine
{
	/// <summary>Writes to the game's log.</summary>
	public static class Debug
	{
		/// <summary>Whether this is a development build (the console's debug tools); a release build here.</summary>
		public static bool isDebugBuild { get { return false; } }
		/// <summary>Whether log lines carry the call stack (kept, not used).</summary>
		public static bool logCallStack;

		/// <summary>Logs a line.</summary>
		public static void Log(object inMessage) { Driver.Write(inMessage?.ToString() ?? "Null"); }
		/// <summary>Logs a line about an object.</summary>
		public static void Log(object inMessage, Object inContext) { Log(inMessage); }
		/// <summary>Logs a warning.</summary>
		public static void LogWarning(object inMessage) { Driver.Write("Warning: " + inMessage); }
		/// <summary>Logs a warning about an object.</summary>
		public static void LogWarning(object inMessage, Object inContext) { LogWarning(inMessage); }
		/// <summary>Logs an error.</summary>
		public static void LogError(object inMessage) { Driver.Write("Error: " + inMessage); }
		/// <summary>Logs an error about an object.</summary>
		public static void LogError(object inMessage, Object inContext) { LogError(inMessage); }
		/// <summary>Draws nothing: there is no scene view.</summary>
		public static void DrawRay(Vector3 inStart, Vector3 inDirection, Color inColor) { }
		/// <summary>Draws nothing: there is no scene view.</summary>
		public static void DrawLine(Vector3 inStart, Vector3 inEnd, Color inColor) { }
		/// <summary>Logs nothing: no debugger breaks here.</summary>
		public static void Break() { }
	}
}
