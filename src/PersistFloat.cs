using UnityEngine;

/// <summary>
/// A float kept by key in the console's WiiPersistentTypes, so it outlives a console restart
/// (WiiOS.Restart) and goes back to its default when WiiPersistentTypes.ClearAll forgets it.
/// </summary>
public class PersistFloat
{
	private string mKey;
	private float mDefault;

	public PersistFloat(string inKey, float inDefault)
	{
		mKey = inKey;
		mDefault = inDefault;
	}

	/// <summary>The kept value, or the default while none is kept.</summary>
	public float pValue
	{
		get { return WiiPersistentTypes.Get(mKey, mDefault); }
		set { WiiPersistentTypes.Set(mKey, value); }
	}
}
