using UnityEngine;

/// <summary>
/// Proximity component of an obstacle. Nothing reads anything from it; the fashion show switches it
/// off by disabling it.
/// </summary>
public class ObProximity : MonoBehaviour
{
}
