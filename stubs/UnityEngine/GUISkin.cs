// Plain stand-in for the engine: a set of GUI styles.
using System;

namespace UnityEngine
{
	/// <summary>The styles the GUI draws with.</summary>
	public class GUISkin : Object
	{
		/// <summary>The font.</summary>
		public Font font;
		/// <summary>Box style.</summary>
		public GUIStyle box = new GUIStyle { name = "box" };
		/// <summary>Button style.</summary>
		public GUIStyle button = new GUIStyle { name = "button" };
		/// <summary>Label style.</summary>
		public GUIStyle label = new GUIStyle { name = "label" };
		/// <summary>Text area style.</summary>
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		/// <summary>Window style.</summary>
		public GUIStyle window = new GUIStyle { name = "window" };
		/// <summary>The skin's own styles.</summary>
		public GUIStyle[] customStyles = new GUIStyle[0];

		/// <summary>The style of that name: a built-in one or a custom one; an error and the label style if none.</summary>
		public GUIStyle GetStyle(string inName)
		{
			foreach (GUIStyle s in new[] { box, button, label, textArea, window }) if (string.Equals(s.name, inName, StringComparison.OrdinalIgnoreCase)) return s;
			foreach (GUIStyle s in customStyles) if (s != null && string.Equals(s.name, inName, StringComparison.OrdinalIgnoreCase)) return s;
			Debug.LogError("Unable to find style '" + inName + "' in skin '" + name + "'");
			return label;
		}
	}
}
