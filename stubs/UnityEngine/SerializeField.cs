// Plain stand-in for the engine: marks a non-public field that the engine keeps.
using System;

namespace UnityEngine
{
	/// <summary>Marks a non-public field that levels set and copies keep.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
