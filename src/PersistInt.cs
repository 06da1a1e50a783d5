using UnityEngine;

/// <summary>
/// An int kept by key in the console's WiiPersistentTypes, so it outlives a console restart
/// (WiiOS.Restart) and goes back to its default when WiiPersistentTypes.ClearAll forgets it.
/// </summary>
public class PersistInt
{
	private string mKey;
	private int mDefault;

	public PersistInt(string inKey, int inDefault)
	{
		mKey = inKey;
		mDefault = inDefault;
	}

	/// <summary>The kept value, or the default while none is kept.</summary>
	public int pValue
	{
		get { return WiiPersistentTypes.Get(mKey, mDefault); }
		set { WiiPersistentTypes.Set(mKey, value); }
	}

	public static implicit operator int(PersistInt inPersist)
	{
		return inPersist.pValue;
	}
}
