/*
 * Offsets the material's texture each frame by the summed horizontal headings of a camera and this
 * object, via the "_Rotation" matrix.
 */
using UnityEngine;

public class EnvUpdate : MonoBehaviour {
	public GameObject mCamera;
    public bool _RotateV = true;
	// Use this for initialization
	void Awake () {
		renderer.material.SetMatrix("_Rotation",Matrix4x4.identity);
	}

	void Start () {
		mCamera = GameObject.Find("PfAvatarCamera");
	}
	
	// Update is called once per frame
	void Update () {
		// Falls back to Camera.current; with no camera at all the matrix keeps its last value.
		if(mCamera == null)
		{
			Camera aCurrentCam = Camera.current;
			if(aCurrentCam != null)
			{
				mCamera = aCurrentCam.gameObject;
			}
		}
		if(mCamera == null)
		{
			return;
		}
		
		Vector3 aCamVec = mCamera.transform.forward;
		aCamVec.y = 0;
		aCamVec = aCamVec.normalized;
		

		Vector3 aObejectVec = transform.forward;
		aObejectVec.y = 0;
		aObejectVec = aObejectVec.normalized;
		
		float aAngleRad = Mathf.Atan2(aCamVec.z,aCamVec.x) + Mathf.Atan2(aObejectVec.z,aObejectVec.x);		
	    // Example: camera facing +x (0) plus object facing +z (π/2) gives about 270 degrees, so
	    // offset 0.75.
	    float aAnglePhi = aAngleRad*180/3.14159f + 180;
		
		float aV = 0;
		if(_RotateV    == true)
		{
		aV = aAnglePhi/360;
		}

		Matrix4x4 m = Matrix4x4.TRS(new Vector3(aAnglePhi/360,aV,0),Quaternion.identity,new Vector3(1,1,1));
		renderer.material.SetMatrix("_Rotation",m);
		
		
	}
}
