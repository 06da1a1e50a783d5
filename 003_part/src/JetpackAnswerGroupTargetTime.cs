/*
 * Holds a per-object target time that defaults to 35 and can be edited.
 */
using UnityEngine;

public class JetpackAnswerGroupTargetTime : MonoBehaviour
{
	public int _TargetTime = 35;
}
