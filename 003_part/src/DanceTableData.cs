/*
 * Serializable dance data filled in on a DanceTableData component. Each DanceDataInfo is one song
 * at one difficulty with its timed moves. Each Entry is an arrow, a hold start or end, or an
 * ANIMATION, whose _Animation name is the only one MenuDanceSongs passes on.
 */
using UnityEngine;

public enum EntryType
{
	UP = 0,
	DOWN,
	LEFT,
	RIGHT,
	START_UP,
	START_DOWN,
	START_LEFT,
	START_RIGHT,
	END_UP,
	END_DOWN,
	END_LEFT,
	END_RIGHT,
	ANIMATION,
}

[System.Serializable]
public class DanceDataInfo
{
    public bool _Online = false;
    public int _DifficultyLevel = 0;
    public int _ViewTime = 0;
    public string _TableName = "";
    public string _SongName = "";
    public string _DisplayName = "";
    public bool _Unlock = true;

    public Entry[] _DanceMoves;
}

[System.Serializable]
public class Entry
{
    public EntryType _Type;
    public int _Time = 0;
	public string _Animation = "";
}

public class DanceTableData : MonoBehaviour 
{
    public DanceDataInfo[] _DanceTableData;
}
