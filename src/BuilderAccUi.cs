using UnityEngine;

/// <summary>
/// The robot builder's accessory camera script. RobotPartsObj reads offset2D to shift the ear and hat
/// previews, which that camera shows, along x.
/// </summary>
public class BuilderAccUi : MonoBehaviour
{
	/// <summary>
	/// Native-resolution pixels added to the x of the previews of part types 10 and up (ears, hat).
	/// </summary>
	public float offset2D;
}
