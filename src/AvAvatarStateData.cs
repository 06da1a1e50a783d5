using System;

/// <summary>
/// What the avatar controller uses in one substate (on the ground, swimming, flying …): the
/// animations of that substate (their _State names it), how fast the avatar walks and turns, and
/// how hard it pushes what it runs into.
/// </summary>
[Serializable]
public class AvAvatarStateData
{
	public AvAvatarStateAnims	_StateAnims		= new AvAvatarStateAnims();
	/// <summary>
	/// Units a second.
	/// </summary>
	public float				_WalkSpeed		= 3f;
	/// <summary>
	/// Degrees a second.
	/// </summary>
	public float				_TurnSpeed		= 120f;
	public float				_PushPower		= 1f;
}
