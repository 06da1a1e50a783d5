using UnityEngine;

/// <summary>
/// The second half of FashionShowMain (003_part/src/FashionShowMain.cs): the sand dollar icon states
/// and the putting of one avatar part on an avatar.
/// </summary>
public partial class FashionShowMain
{
	/// <summary>
	/// Animation index of a sand dollar icon (UiAnim2D), as every sand dollar icon numbers them:
	/// 0 the plain icon, 1 the icon of a sand dollar that was earned (a count above zero).
	/// </summary>
	public enum sDollarStates
	{
		NORMAL = 0,
		NON_MT,
	}

	/// <summary>
	/// Puts one part of an avatar record on the avatar object: its geometry under its bone and its
	/// textures on the materials. An avatar drawn without the shader layers (an opponent) gets the
	/// shader and its own skin texture on the part; the player's avatar shares the global skin.
	/// </summary>
	private void UpdateAvatarPart(GameObject inAvatar, AvatarDataPart inPart, Shader inShader, Texture inSkinTexture, bool inShaderLayers)
	{
		AvatarData.ApplyPart(inAvatar, inPart, inShaderLayers, inShader, inSkinTexture);
	}
}
