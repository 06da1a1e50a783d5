// Plain stand-in for the engine: a light's values; nothing is lit.
namespace UnityEngine
{
	/// <summary>A light's values; nothing is lit.</summary>
	public class Light : Behaviour
	{
		/// <summary>The light's colour.</summary>
		public Color color = Color.white;
		/// <summary>The brightness.</summary>
		public float intensity = 1f;
		/// <summary>The cone's angle in degrees, for a spot light.</summary>
		public float spotAngle = 30f;
		/// <summary>How far the light reaches.</summary>
		public float range = 10f;
	}
}
