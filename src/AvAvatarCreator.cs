using UnityEngine;

/// <summary>
/// Hands the creator's menus the avatar they dress (mInstance: their geometry paths start at its
/// transform) and holds the creator's tutorial table and background music. The avatar is the
/// player's (AvAvatar.pObject) when there is one, else this object: the fashion show keeps its
/// creator on an object of its own.
/// </summary>
public class AvAvatarCreator : MonoBehaviour
{
	public static AvAvatarCreator	mInstance			= null;

	public TextAsset				_TutorialTable		= null;
	public SnSound					_BackgroundMusic	= new SnSound();

	/// <summary>
	/// The transform of the avatar that the menus dress.
	/// </summary>
	public new Transform transform
	{
		get { return (AvAvatar.pObject != null) ? AvAvatar.pObject.transform : base.transform; }
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public static TextAsset GetTutorialTable()
	{
		return (mInstance != null) ? mInstance._TutorialTable : null;
	}
}
