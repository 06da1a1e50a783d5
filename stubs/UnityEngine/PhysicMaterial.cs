// Plain stand-in for the engine: a surface's friction and bounce values.
namespace UnityEngine
{
	/// <summary>A surface's friction and bounce values (kept; nothing is simulated).</summary>
	public class PhysicMaterial : Object
	{
		/// <summary>Friction while sliding.</summary>
		public float dynamicFriction = 0.6f;
		/// <summary>Friction at rest.</summary>
		public float staticFriction = 0.6f;
		/// <summary>How bouncy the surface is.</summary>
		public float bounciness;
		/// <summary>How two surfaces' frictions combine.</summary>
		public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average;
		/// <summary>How two surfaces' bounces combine.</summary>
		public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Average;

		/// <summary>A material with the default values.</summary>
		public PhysicMaterial() { }

		/// <summary>A named material with the default values.</summary>
		public PhysicMaterial(string inName) { name = inName; }

		/// <summary>A copy of the material's values.</summary>
		internal PhysicMaterial(PhysicMaterial inSource)
		{
			name = inSource.name;
			dynamicFriction = inSource.dynamicFriction;
			staticFriction = inSource.staticFriction;
			bounciness = inSource.bounciness;
			frictionCombine = inSource.frictionCombine;
			bounceCombine = inSource.bounceCombine;
		}
	}
}
