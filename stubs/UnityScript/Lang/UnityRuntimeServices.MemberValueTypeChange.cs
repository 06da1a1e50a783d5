// Plain stand-in for the script runtime: a struct write-back into a named property or field.
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static partial class UnityRuntimeServices
	{
		/// <summary>A changed struct that goes back into a property or field of its target (transform.position = changed copy).</summary>
		public class MemberValueTypeChange : ValueTypeChange
		{
			/// <summary>The name of the property or field the value was read from.</summary>
			public readonly string Member;

			/// <summary>The value read from target.member and changed.</summary>
			public MemberValueTypeChange(object target, string member, object value) : base(target, value)
			{
				Member = member;
			}

			/// <summary>target.member = value, by reflection.</summary>
			internal override void Apply()
			{
				RuntimeServices.SetProperty(Target, Member, Value);
			}
		}
	}
}
