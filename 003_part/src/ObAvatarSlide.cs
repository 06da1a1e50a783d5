/*
 * Each frame, once the avatar is within _Distance and not paused, this starts a slide. Input and
 * UI are turned off and the camera ignores collisions. The avatar is placed at the spline's start
 * and its controller follows the spline at _Speed, with optional music.
 */
using UnityEngine;

public class ObAvatarSlide : MonoBehaviour
{
	public GameObject _Spline;
	public AudioClip _Music;
	public float _Distance = 1.8f;
	public float _Speed = 6;
		
	void Update()
	{
		if (AvAvatar.pObject != null)
		{
			if ((AvAvatar.pObject.transform.position -
					transform.position).magnitude <= _Distance)
			{
				// Setting PAUSED below keeps later frames from repeating this setup while the
				// avatar stays paused.
				if (AvAvatar.pState != AvAvatarState.PAUSED)
				{
					AvAvatar.pInputEnabled = false;
					AvAvatar.SetUIActive(false);
					AvAvatar.pState = AvAvatarState.PAUSED;
			        SplineControl sc = (SplineControl)_Spline.GetComponent(
					   "SplineControl");
					if (AvAvatar.pAvatarCam)
					{
						CaAvatarCam avatarCam = (CaAvatarCam)AvAvatar.pAvatarCam.GetComponent(
							"CaAvatarCam");
						avatarCam._IgnoreCollision = true;
					}
				
					Vector3 p;
					Quaternion q;
					sc.mSpline.GetPosQuatByDist(0,out p, out q);
					AvAvatar.SetPosition(p);
					AvAvatar.pObject.transform.rotation = q;
					
					AvAvatarController controller = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");
					controller.SetSpline(sc.mSpline);
					controller.Speed = _Speed;
					if (_Music)
					{
						SnChannel.Play(_Music, "Music_Pool", false);
					}
				}
			}
		}	
	}	
}
