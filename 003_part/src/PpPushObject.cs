/*
 * Records the object's starting pose and keeps its rigidbody kinematic until OnAvatarCollide frees
 * it; Restart makes it kinematic again and moves it back to that pose.
 */
using UnityEngine;

public class PpPushObject : MonoBehaviour 
{
	private Vector3 position;
	private Quaternion rotation;
	
	// Use this for initialization
	void Start () 
	{	
		position = transform.position;
		rotation = transform.rotation;
		
		rigidbody.isKinematic = true;
	}
	
	public void Restart()
	{
		rigidbody.isKinematic = true;
		rigidbody.MovePosition(position);
		rigidbody.MoveRotation(rotation);
		
		
	}
	
	public void OnAvatarCollide()
	{
		rigidbody.isKinematic = false;
	}
	
	

}
