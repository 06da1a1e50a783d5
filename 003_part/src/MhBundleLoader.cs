/*
 * A bundle loader that accepts every table record into the menu.
 */
using UnityEngine;

public class MhBundleLoader : CoBundleLoader
{
	public MyHouse mMyHouse = null;
	
	public override bool IsRecordInMenu(UtTable table, int recIdx)
	{
		return true;
	}
}
