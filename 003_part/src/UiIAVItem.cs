using UnityEngine;

/// <summary>
/// User interface I AV item.
/// </summary>
public interface UiIAVItem
{
	// Determines whether this instance has pending assets.
	bool pAssetsPending { get; set; }
	
	// Determines whether this instance is locked.
	bool pIsLocked { get; }
	
	// Gets the name of the item.
	string pName { get; }
	
	// Get the icon of the item.
	Texture pIcon { get; }
	
	// Gets the item identifier.
	int pItemId { get; }
	
	// Gets the state of the item.
	AvPart.State pState { get; }
	
	// Load this instance
	void Load();
}
