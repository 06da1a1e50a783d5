using UnityEngine;
using Xunit;

public class MendTests
{
	private static void Near(Vector3 inExpected, Vector3 inActual)
	{
		Assert.True((inExpected - inActual).magnitude < 0.15f, "expected " + inExpected + ", got " + inActual.ToString("F3"));
	}

	[Fact]
	public void TheAvatarCameraFollowsAtItsOffsetWithNothingInTheWayAndLooksHigherWhileGliding()
	{
		TestGame.Start("MendAvatarCam");
		AvAvatar.pState = AvAvatarState.IDLE;
		Transform avatar = GameObject.Find("PfAvatar").transform;
		Transform cam = GameObject.Find("AvatarCamera").transform;
		Driver.Step(1);
		// The collision check finds no collider between the focus and the camera: it stays at its offset.
		Assert.Same(cam.gameObject, AvAvatar.pAvatarCam);
		Near(new Vector3(0f, 2f, -4f), cam.position);
		Near(new Vector3(0f, -1f, 4f).normalized, cam.forward);
		avatar.position = new Vector3(10f, 0f, 0f);
		Driver.Run(3f);
		Near(new Vector3(10f, 2f, -4f), cam.position);
		// Gliding is one of the airborne states: the camera looks at the secondary focus height.
		AvAvatar.pState = AvAvatarState.GLIDING;
		Driver.Run(3f);
		Near(new Vector3(0f, 1f, 4f).normalized, cam.forward);
	}
}
