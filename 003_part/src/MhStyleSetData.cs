/*
 * Serializable data holders for a house resource (object, icon, texture, level) and for one house
 * part menu entry (button, part type, skin, tutorial table, button name).
 */
using UnityEngine;
using System;
	
using System.Xml.Serialization;

[Serializable]
public class HouseResData 
{
	public Transform	_Object;
	public Texture2D	_Icon;
	public Texture2D	_Texture;
	public int			_Level;
}

[Serializable]
public class HousePartMenuData
{
		public UiItem 		mBtnItem;
		public HousePartType 	mPartType = HousePartType.Roof;
	
	public GUISkin			_StyleSkin ;
	public string			_TutorialTableName 		= "";
	public string			_ButtonName 			= "";
}
