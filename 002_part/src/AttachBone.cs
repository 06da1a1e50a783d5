/*
 * Each frame after animation, finds a named child transform, sets this object's local rotation
 * from that child's rotation and moves the object to its parent's position plus its old offset
 * from the child.
 */
using System;
using UnityEngine;
[System.Serializable]
public class AttachBone : MonoBehaviour {
	public string attach_to_bone;
	public float vertical_offset;
	public string debugInfo = "NA";
	
	public AttachBone () {
		attach_to_bone = "_BoneName_";
		vertical_offset = 0.0f;
	}
	
	public void LateUpdate () {

		if (attach_to_bone != "") {
			// Transform.Find searches only this object's children by name or path; when nothing
			// matches, the object is left unchanged this frame.
			Transform _bone = gameObject.transform.Find(attach_to_bone); 
			if (_bone != null) {
			
				Quaternion _r = Quaternion.Inverse(_bone.rotation);
				// The offset is taken before the rotation changes, so it uses this frame's
				// starting positions.
				Vector3 _t = gameObject.transform.position - _bone.position;
				
				_r = _r * gameObject.transform.rotation;
				gameObject.transform.localRotation = _r;
			
				
				if ( gameObject.transform.parent ) { 
					gameObject.transform.position = gameObject.transform.parent.position + _t;
					// The vertical offset follows this object's own up axis.
					gameObject.transform.Translate(  new Vector3(0,vertical_offset,0), Space.Self);
				}
				else { 
					gameObject.transform.position = new Vector3 (2000, 2000, 2000);
				}
			}
		}
	}
	
	public void Main () {}
}
