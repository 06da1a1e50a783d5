/*
 * A fan that pushes the avatar down 15 units.
 */
using UnityEngine;

public class JetpackFanDown : JetpackFan
{
    public override void Start()
    {
        base.Start();
        mFanDirection = FanDirection.Down;
    }
}
