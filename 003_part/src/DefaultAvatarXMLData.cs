/*
 * Component whose only content is a public `AvatarXMLInfo` field.
 */
using UnityEngine;

public class DefaultAvatarXMLData : MonoBehaviour {
	
	public AvatarXMLInfo _AvatarXMLInfo;
}
