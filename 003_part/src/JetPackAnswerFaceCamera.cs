/*
 * Each frame, turns this object toward the avatar camera, matching heights so it turns only about
 * the vertical axis.
 */
using UnityEngine;

public class JetPackAnswerFaceCamera : MonoBehaviour {

	private Transform mAvatarCamera;
	
	private void Start() {
		mAvatarCamera = GameObject.Find("PfAvatarCamera").transform;
	}
	
	private void Update() {
		Vector3 pos = mAvatarCamera.transform.position;
		pos.y = transform.position.y;
		transform.LookAt(pos);
	}
}
