/*
 * Adds nothing to the base pad: entering it starts the power-up with its item name.
 */
using UnityEngine;

public class RollerSquashPowerUpSquash : RollerSquashPad
{
}
