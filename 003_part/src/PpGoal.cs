/*
 * When an object tagged EasyObject, MediumObject or HardObject enters the trigger, clones each
 * prefab in particle at this goal's pose and turns on every ParticleEmitter found in each clone.
 */
using UnityEngine;




public class PpGoal : MonoBehaviour
{

	public Transform[] particle;
	public AudioClip sound;

	void OnTriggerEnter(Collider other)
	{
	
	if(other.gameObject.tag != "EasyObject" && other.gameObject.tag != "MediumObject" && other.gameObject.tag != "HardObject")
		{
			return;
		}
	
	 
	   foreach(Transform pParticle in particle)
	   {  
			Transform clone = (Transform)Instantiate(pParticle, transform.position, transform.rotation);
			Component[] partSys = clone.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));

			foreach(ParticleEmitter pPSys in partSys )
			{
					pPSys.emit = true;
			}

		}
		
	}
	
	
}
