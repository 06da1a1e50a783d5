// Plain stand-in for the script runtime: one link of a struct write-back chain.
namespace UnityScript.Lang
{
	public static partial class UnityRuntimeServices
	{
		/// <summary>A changed struct value that must be written back into the object or struct it was read from.</summary>
		public abstract class ValueTypeChange
		{
			/// <summary>The object or boxed struct the value was read from.</summary>
			public readonly object Target;

			/// <summary>The changed value (a boxed struct).</summary>
			public readonly object Value;

			/// <summary>A change of the value read from target.</summary>
			protected ValueTypeChange(object target, object value)
			{
				Target = target;
				Value = value;
			}

			/// <summary>
			/// Writes the value back if it is a struct. Returns whether the chain must go on, that is whether
			/// the value was written and the target is itself a boxed struct.
			/// </summary>
			internal bool Propagate()
			{
				if (Value == null || !Value.GetType().IsValueType) return false;
				Apply();
				return Target != null && Target.GetType().IsValueType;
			}

			/// <summary>Writes Value into Target.</summary>
			internal abstract void Apply();
		}
	}
}
