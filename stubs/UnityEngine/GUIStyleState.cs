// Plain stand-in for the engine: a GUI style's look in one state.
namespace UnityEngine
{
	/// <summary>Background and text colour of a style in one state.</summary>
	public class GUIStyleState
	{
		/// <summary>The background texture.</summary>
		public Texture2D background;
		/// <summary>The text colour.</summary>
		public Color textColor = Color.black;
	}
}
