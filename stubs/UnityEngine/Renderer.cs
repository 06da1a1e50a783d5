// Plain stand-in for the engine: a renderer holding its materials; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A renderer; nothing is drawn. material and materials give this renderer's own copies, made on first use as the engine does.</summary>
	public class Renderer : Component
	{
		/// <summary>Whether it would be drawn.</summary>
		public bool enabled = true;
		/// <summary>Whether it would cast shadows.</summary>
		public bool castShadows = true;
		/// <summary>Whether it would receive shadows.</summary>
		public bool receiveShadows = true;
		[SerializeField] private Material[] mMaterials = new Material[0];
		private bool[] mOwned = new bool[0];

		/// <summary>The first material, shared with whoever else uses it.</summary>
		public Material sharedMaterial
		{
			get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set { SetSlot(0, value); }
		}

		/// <summary>The materials, shared with whoever else uses them.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { SetAll(value); }
		}

		/// <summary>The first material as this renderer's own copy (made from the shared one on first get).</summary>
		public Material material
		{
			get { return mMaterials.Length > 0 ? Own(0) : null; }
			set { SetSlot(0, value); }
		}

		/// <summary>The materials as this renderer's own copies (made on first get); the array is new each time.</summary>
		public Material[] materials
		{
			get
			{
				Material[] result = new Material[mMaterials.Length];
				for (int i = 0; i < result.Length; i++) result[i] = Own(i);
				return result;
			}
			set { SetAll(value); }
		}

		/// <summary>The slot's material, copied first unless it is already this renderer's own.</summary>
		private Material Own(int inSlot)
		{
			Fit();
			Material m = mMaterials[inSlot];
			if (m == null || mOwned[inSlot]) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			mMaterials[inSlot] = copy;
			mOwned[inSlot] = true;
			return copy;
		}

		private void SetSlot(int inSlot, Material inMaterial)
		{
			if (mMaterials.Length <= inSlot)
			{
				Material[] grown = new Material[inSlot + 1];
				mMaterials.CopyTo(grown, 0);
				mMaterials = grown;
			}
			Fit();
			mOwned[inSlot] = mOwned[inSlot] && ReferenceEquals(mMaterials[inSlot], inMaterial);
			mMaterials[inSlot] = inMaterial;
		}

		private void SetAll(Material[] inMaterials)
		{
			Material[] old = mMaterials;
			bool[] owned = mOwned;
			mMaterials = inMaterials != null ? (Material[])inMaterials.Clone() : new Material[0];
			mOwned = new bool[mMaterials.Length];
			for (int i = 0; i < mMaterials.Length && i < old.Length && i < owned.Length; i++)
				mOwned[i] = owned[i] && ReferenceEquals(old[i], mMaterials[i]);
		}

		/// <summary>Keeps the owned flags as long as the materials (the level may have set the array directly).</summary>
		private void Fit()
		{
			if (mOwned.Length == mMaterials.Length) return;
			bool[] fitted = new bool[mMaterials.Length];
			for (int i = 0; i < fitted.Length && i < mOwned.Length; i++) fitted[i] = mOwned[i];
			mOwned = fitted;
		}
	}
}
