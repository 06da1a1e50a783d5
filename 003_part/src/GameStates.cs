/*
 * The game's stages, numbered 0 to 4 from CollectionMenu to ResultsScreen.
 */
using UnityEngine;

public enum GameStates
{
	CollectionMenu,
	DressingRoom,	
	Catwalk,
	Judging,
	ResultsScreen
} //! GameStates
