using UnityEngine;

// This enum is for the EnEnemy class
// It is used to set the enemy behavior when the enemy is in certain terrain.
public enum EnEnemySubState
{
	/// <summary>
	/// Explicit values. NORMAL is 0 and the default.
	/// </summary>
	NORMAL = 0,
	ON_WATER = 1,
}
