using UnityEngine;

/// <summary>
/// Reward sequence I ds.
/// </summary>
public enum RewardSequenceID
{
	/// <summary>
	/// RS_INTRO is 0, followed by 1 and 2.
	/// </summary>
	RS_INTRO = 0,
	RS_HELIUMTANK,
	RS_CLOTHHOUSING
};
