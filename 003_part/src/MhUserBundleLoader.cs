/*
 * Skips building a bundle list: CreateAndLoadBundleList goes straight to OnAllBundlesLoaded, which
 * runs the base handling and then asks MyHouse to create the user's house. When the master table
 * loads, each record writes default part names into the user part chosen by its first column, and
 * the base handler runs only after every row is applied.
 */
using UnityEngine;

public class MhUserBundleLoader : CoBundleLoader
{
	public	MyHouse		_MyHouose;
  
    public override void OnAllBundlesLoaded()
    {
        base.OnAllBundlesLoaded();

		_MyHouose.CreateUserHouse();
    }
    
	public override void CreateAndLoadBundleList()
	{
		OnAllBundlesLoaded();
	}

	public override void OnMainTableLoaded()
	{
		Debug.LogError("My house default table loaded.");
		int cnt = _MasterTbl.GetRecordCount();
		for(int i = 0; i < cnt; i++)
		{
			// Column 0 gives the part type and columns 1 to 5 give geometry, style, wallpaper,
			// trim and glass. The type's int value indexes mUserParts, so it must be in range. A
			// later row with the same type wins, because ClearData runs on each row.
			int type = (int)MyHouse.GetPartType(_MasterTbl.GetValue<string>(0, i));
			
			_MyHouose.mUserParts[type].ClearData();
			_MyHouose.mUserParts[type].mGeoName = "RS_SHARED/" + _MasterTbl.GetValue<string>(1, i);
			Debug.Log("Default Part " + type + " set to " + _MyHouose.mUserParts[type].mGeoName);
			
			_MyHouose.mUserParts[type].mStyleName = _MasterTbl.GetValue<string>(2, i);
			// A null value becomes "" and only a non-empty name gets the prefix, so "Brick"
			// becomes "RS_SHARED/Brick" while a missing value stays "". Geometry is prefixed even
			// when empty.
			if (_MyHouose.mUserParts[type].mStyleName == null)
				_MyHouose.mUserParts[type].mStyleName = "";
			if (_MyHouose.mUserParts[type].mStyleName.Length > 0)
				_MyHouose.mUserParts[type].mStyleName = "RS_SHARED/" + _MyHouose.mUserParts[type].mStyleName;
			
			_MyHouose.mUserParts[type].mWallPaperName = _MasterTbl.GetValue<string>(3, i);
			if (_MyHouose.mUserParts[type].mWallPaperName == null)
				_MyHouose.mUserParts[type].mWallPaperName = "";
			if (_MyHouose.mUserParts[type].mWallPaperName.Length > 0)
				_MyHouose.mUserParts[type].mWallPaperName = "RS_SHARED/" + _MyHouose.mUserParts[type].mWallPaperName;
			
			_MyHouose.mUserParts[type].mTrimName = _MasterTbl.GetValue<string>(4, i);
			if (_MyHouose.mUserParts[type].mTrimName == null)
				_MyHouose.mUserParts[type].mTrimName = "";
			if (_MyHouose.mUserParts[type].mTrimName.Length > 0)
				_MyHouose.mUserParts[type].mTrimName = "RS_SHARED/" + _MyHouose.mUserParts[type].mTrimName;
			
			_MyHouose.mUserParts[type].mGlassName = _MasterTbl.GetValue<string>(5, i);
			if (_MyHouose.mUserParts[type].mGlassName == null)
				_MyHouose.mUserParts[type].mGlassName = "";
			if (_MyHouose.mUserParts[type].mGlassName.Length > 0)
				_MyHouose.mUserParts[type].mGlassName = "RS_SHARED/" + _MyHouose.mUserParts[type].mGlassName;
		}
		
		base.OnMainTableLoaded();
	}
}
