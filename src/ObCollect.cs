using UnityEngine;

/// <summary>
/// A collectible: whatever enters its trigger collects it. _MessageObject is sent Collect with this
/// object, and the collectible is hidden.
/// </summary>
public class ObCollect : MonoBehaviour
{
	public GameObject	_MessageObject;
	
	void OnTriggerEnter(Collider inCollider)
	{
		if (_MessageObject != null)
		{
			_MessageObject.SendMessage("Collect", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SetActiveRecursively(false);
	}
}
