/*
 * While a game is active, any object or pearl with one of the six listed tags that enters this
 * trigger is parked out of play, and the toolbar is told to Kill.
 */
using UnityEngine;

public class PpDeathPlane : MonoBehaviour
{
	void OnTriggerEnter(Collider hit)
	{
		if(!UiPushToolbar.pInstance.pIsGameActive)
			return;
		
		bool lValidObjToReset = false; 
		
		if(hit.gameObject.tag == "EasyObject" ||
			hit.gameObject.tag == "MediumObject" ||
			hit.gameObject.tag == "HardObject")
		{
			lValidObjToReset = true;
		}
		
		if(hit.gameObject.tag == "PearlEasy" ||
			hit.gameObject.tag == "PearlMedium" ||
			hit.gameObject.tag == "PearlHard")
		{
			lValidObjToReset = true;
		}
		
		if(!lValidObjToReset)
			return;
		
		// Made kinematic first so physics stops moving the object once it is parked at y = -1000.
		hit.rigidbody.isKinematic = true;
		Transform lTransform = hit.transform;
		lTransform.position = new Vector3(0f, -1000f, 0f);
		
	    UiPushToolbar lToolbarScript = (UiPushToolbar)GameObject.Find("PfUiToolbar").GetComponent("UiPushToolbar");
        lToolbarScript.Kill();	
	}
}
