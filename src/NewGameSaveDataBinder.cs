using System;
using System.Runtime.Serialization;

/// <summary>
/// Reads the save records' types by their names alone, so a slot written by one build of the game
/// loads in another whatever assembly name and version that build wrote. Types that are not the
/// game's own are left to the formatter.
/// </summary>
public class NewGameSaveDataBinder : SerializationBinder
{
	public override Type BindToType(string inAssemblyName, string inTypeName)
	{
		return typeof(NewGameSaveData).Assembly.GetType(inTypeName);
	}
}
