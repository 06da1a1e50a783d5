using UnityEngine;

/// <summary>
/// Enemy state.
/// </summary>
public enum EnEnemyState
{
	/// <summary>
	/// IDLE is 0 and the default; CELEBRATE is 10.
	/// </summary>
	IDLE = 0,	
	PATROL,
	ALERT,	
	ATTACK,
	TIRED,
	STUNNED,
	RETURN,
	TAKEHIT,
	DEATH,
	SHOOT,
	CELEBRATE,
} 
