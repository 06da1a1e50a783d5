// Plain stand-in for the engine: the base of engine values that live inside a component (animation states).
namespace UnityEngine
{
	/// <summary>A value held by a component; tests true when it is not null.</summary>
	public class TrackedReference
	{
		/// <summary>False for null.</summary>
		public static implicit operator bool(TrackedReference inReference) { return !ReferenceEquals(inReference, null); }

		/// <summary>Equal when it is the same reference.</summary>
		public static bool operator ==(TrackedReference inA, TrackedReference inB) { return ReferenceEquals(inA, inB); }

		/// <summary>The opposite of ==.</summary>
		public static bool operator !=(TrackedReference inA, TrackedReference inB) { return !ReferenceEquals(inA, inB); }

		/// <summary>Equality by reference.</summary>
		public override bool Equals(object inOther) { return ReferenceEquals(this, inOther); }

		/// <summary>The reference's hash.</summary>
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	}
}
