/*
 * Serializable holder pairing a green and a red arrow texture.
 */
using UnityEngine;
	
[System.Serializable]
public class GestureSymbols {
	
	public Texture _GreenArrow;
	
	public Texture _RedArrow;
	
}
