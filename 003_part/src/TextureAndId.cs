using UnityEngine;

// Struct that holds a texture image and an associated ID (currently used for the color code image)
public struct TextureAndId {
	/// <summary>
	/// Copied by value. The default has a null TextureImage and an ID of 0.
	/// </summary>
	public Texture2D	TextureImage;
	public int 			ID;
} //! TextureAndId
