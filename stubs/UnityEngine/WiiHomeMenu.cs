// Plain stand-in for the console: the HOME menu.
namespace UnityEngine
{
	/// <summary>The console's HOME menu.</summary>
	public static class WiiHomeMenu
	{
		/// <summary>Shows the HOME menu until the player closes it. Nothing is drawn here and no one chooses:
		/// it is logged as shown and closed at once, and the game goes on.</summary>
		public static void Show()
		{
			Debug.Log("HOME menu shown; closed.");
		}
	}
}
