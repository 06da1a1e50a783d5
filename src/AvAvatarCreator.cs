using UnityEngine;

/// <summary>
/// Marks the avatar that the creator's menus dress (mInstance: their geometry paths start at its
/// transform) and holds the creator's tutorial table and background music.
/// </summary>
public class AvAvatarCreator : MonoBehaviour
{
	public static AvAvatarCreator	mInstance			= null;

	public TextAsset				_TutorialTable		= null;
	public SnSound					_BackgroundMusic	= new SnSound();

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
