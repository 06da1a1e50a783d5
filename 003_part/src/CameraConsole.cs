using UnityEngine;

/// <summary>
/// Handles camera related console commands.
/// </summary>
public class CameraConsole : MonoBehaviour
{
	/// <summary>
	/// Initialization
	/// </summary>
	void Start ()
	{
		// Add commands with UiConsole
		UiConsole.AddCommand (new FrameRate ());
	}

	/// <summary>
	/// Console command to turn framerate (and mem usage and quality) reporting on/off.
	/// </summary>
	private class FrameRate:UiConsole.Command
	{
		public FrameRate():base("FrameRate")
		{
		}

		// Returns a string describing the command's syntax.
		public override string Help()
		{
			return "FrameRate <on/off>";
		}

		// Execute the command.
		public override void Execute(string[] args)
		{
			// Any other argument, or none, changes nothing and prints nothing. The match is
			// case-sensitive, so "On" is ignored.
			if (args != null && args.Length > 0)
			{
				if (args [0] == "on")
				{
					// Static flag, so the setting holds until this command or other code changes
					// it.
					GrFPS._Display = true;
					UiConsole.WriteLine ("framerate display ON");
				}
				else if (args [0] == "off")
				{
					GrFPS._Display = false;
					UiConsole.WriteLine ("framerate display OFF");
				}
			}
		}
	}
}
