/*
 * A fan that lifts the avatar up 15 units.
 */
using UnityEngine;

public class JetpackFanUp : JetpackFan
{
    public override void Start()
    {
        base.Start();
        mFanDirection = FanDirection.Up;
    }
}
