/*
 * Hands the avatar to a cut scene. Start initialises the avatar and removes the load screen.
 * Update waits until the avatar object exists, then parks it in LIMBO and plays looping Idle with
 * no fade. It parents the avatar to _BoatAttachObject with a reset local transform, enables
 * CsCutScene, and deactivates itself so this runs only once.
 */
using UnityEngine;

public class CutSceneLevel : MonoBehaviour 
{
	public Transform _BoatAttachObject;
	public GameObject _CutSceneObj;

	void Start () 
	{
		AvAvatar.Init();
		RsResourceManager.DestroyLoadScreen();
	}
	
	void Update () 
	{
		
		if(AvAvatar.pObject!=null)
		{
			AvAvatar.SetActive(false);
			AvAvatar.pState = AvAvatarState.LIMBO;
			AvAvatar.pObject.SetActiveRecursively(true);
			
			AvAvatarAnimation animation = new AvAvatarAnimation("Idle");
			animation.mWrapMode = WrapMode.Loop;
			animation.mFadeLength = 0.0f;
			AvAvatar.pObject.BroadcastMessage("Animate", animation, SendMessageOptions.DontRequireReceiver);
			AvAvatar.pObject.transform.parent = _BoatAttachObject;
			AvAvatar.pObject.transform.localPosition = Vector3.zero;
			AvAvatar.pObject.transform.localRotation = Quaternion.identity;
			AvAvatar.pObject.transform.localScale = Vector3.one;
		
			((CsCutScene)_CutSceneObj.GetComponent("CsCutScene")).enabled = true;
			gameObject.active = false;
		}
	}
}
