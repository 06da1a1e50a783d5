using UnityEngine;

/// <summary>
/// A bool kept by key in the console's WiiPersistentTypes, so it outlives a console restart
/// (WiiOS.Restart) and goes back to its default when WiiPersistentTypes.ClearAll forgets it.
/// </summary>
public class PersistBool
{
	private string mKey;
	private bool mDefault;

	public PersistBool(string inKey, bool inDefault)
	{
		mKey = inKey;
		mDefault = inDefault;
	}

	/// <summary>The kept value, or the default while none is kept.</summary>
	public bool pValue
	{
		get { return WiiPersistentTypes.Get(mKey, mDefault); }
		set { WiiPersistentTypes.Set(mKey, value); }
	}

	public static implicit operator bool(PersistBool inPersist)
	{
		return inPersist.pValue;
	}
}
