using UnityEngine;

/// <summary>
/// Marks an object that can be photographed, under the name _Name.
/// </summary>
public class ObPhotogenic : MonoBehaviour
{
	public string	_Name	= "";
}
