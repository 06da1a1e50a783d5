/*
 * Reports any collider entering this trigger to the catwalk controller's posing-area handler.
 */
using UnityEngine;

public class FsMarkerScript : MonoBehaviour {
	public void OnTriggerEnter(Collider collider) {
		FashionShowMain.pInstance.pCatWalkController.OnEnterPosingArea(collider.gameObject);
	}
}
