using UnityEngine;

/// <summary>
/// The arrival in a common level (a hub, the tree house, a game level that needs it): at the level's
/// start it sets up the avatar, shown, steered and IDLE; switches the level's toolbars on; takes the
/// loading screen down; reads the slot's ProductData in and makes this level the one Continue loads;
/// then activates the object that a script named in _ActivateObjectOnLoad and sends it OnActivate.
/// </summary>
public class CoCommonLevel : MonoBehaviour
{
	/// <summary>
	/// The name of the object that a game activates once its level has loaded; null when none.
	/// </summary>
	public static string _ActivateObjectOnLoad = null;

	void Start()
	{
		AvAvatar.Init();
		AvAvatar.SetActive(true);
		AvAvatar.pState = AvAvatarState.IDLE;

		foreach (Object o in FindObjectsOfType(typeof(UiToolbar)))
		{
			((UiToolbar)o).enabled = true;
		}

		RsResourceManager.DestroyLoadScreen();

		ProductData.Init();
		ProductData.pInstance.LastScene = Application.loadedLevelName;

		if (!string.IsNullOrEmpty(_ActivateObjectOnLoad))
		{
			GameObject go = GameObject.Find(_ActivateObjectOnLoad);
			if (go != null)
			{
				go.active = true;
				go.SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
