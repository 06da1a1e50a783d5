/*
 * Chooses which mission screens follow the general ones; GeneralNavigation adds none.
 */
using UnityEngine;

public enum TutorialType
{
	GeneralNavigation = 0,
	CollectMissions,	
	BattleMissions,
	VisitMissions,
} 
