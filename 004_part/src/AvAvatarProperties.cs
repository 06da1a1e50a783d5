/*
 * Holds per-avatar settings and attachment objects; on Awake, a primary avatar publishes its
 * default skin as a global shader texture, and any avatar with a blob shadow prefab spawns an
 * instance of it.
 */
using UnityEngine;

[System.Serializable]
public class AvAvatarScubaProperties
{
	public GameObject _Tank;
	public GameObject _Mask;
	public GameObject _LShoe;
	public GameObject _RShoe;
}

public class AvAvatarProperties : MonoBehaviour
{
	public bool _Primary = false;	// ie. Am I the player's primary avatar ?
	public bool _Modifiable = false;// ie. Can geometry be replaced ?

	public Texture _DefaultSkin;
	public GameObject _WaterWingL;
	public GameObject _WaterWingR;
	public GameObject _NavTarget;
	public GameObject _NavArrow;
	public GameObject _BlobShadow;
	public GameObject _JetPack;
	public GameObject _Manta;

	public AvAvatarScubaProperties _Scuba;
	public AvAvatarScubaProperties _DiveSuit;
	public AvAvatarScubaProperties _MantaRay;

	void Awake()
	{		
		if (_Primary)
		{
			// The global texture is seen by every shader reading that property, so only the
			// primary avatar sets it.
			if (_DefaultSkin != null)
				Shader.SetGlobalTexture("_MultiLayerGlobal", _DefaultSkin);
		}

		if (_BlobShadow != null)				
		{			
			GameObject avatarShadow = (GameObject)Instantiate(_BlobShadow);
		}
	}
}
