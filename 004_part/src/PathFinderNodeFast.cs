using System;
using UnityEngine;

internal struct PathFinderNodeFast
{	// Size 16
	
	public Int32 			F;  // f = gone + heuristic
	public Int32 			G;
	
	/// <summary>
	/// UInt16 caps parent coordinates at 65535; larger grids cannot be stored.
	/// </summary>
	public UInt16 			PX; // Parent
	public UInt16 			PZ;
	
	public Byte 			Status;
};
