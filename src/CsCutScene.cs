using UnityEngine;

/// <summary>
/// A cut scene: once enabled (CutSceneLevel does it when the avatar is in place) it plays its
/// object's animation, the scene's take, and when that has played through it loads _NextLevel.
/// </summary>
public class CsCutScene : MonoBehaviour
{
	public string	_NextLevel	= "";

	void OnEnable()
	{
		if (animation != null)
		{
			animation.Play();
		}
	}

	void Update()
	{
		if (animation == null || !animation.isPlaying)
		{
			enabled = false;
			RsResourceManager.LoadLevel(_NextLevel);
		}
	}
}
