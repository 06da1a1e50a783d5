/*
 * Any trigger contact removes this bonus item. A collider named as a spawned projectile destroys
 * it with the destroy sound. Any other collider collects it: the collect sound plays and the game
 * is told. Both paths reset the idle timers and deactivate the object.
 */
using UnityEngine;

public class JetPackCollectable : MonoBehaviour
{
	public AudioClip _CollectBonusSFX;
	public AudioClip _DestroyBonusSFX;
	
	JetpackGame mJetpackGame;
	
	public void Start()
	{
		mJetpackGame = (JetpackGame)GameObject.Find("PfJetpackGame").GetComponent("JetpackGame");
	}
	
	public void OnTriggerEnter (Collider inCollider)
	{
		Debug.Log ("JetPackCollectable trigger: " + name + " with " + inCollider.gameObject.name);
		
		bool lbProjectile = inCollider.gameObject.name == "PfJetProjectile(Clone)";
		
		if (lbProjectile == false)
		{
			SnChannel.Play(_CollectBonusSFX, "SFX_Pool", true);
			mJetpackGame.BonusItemCollected();
		}
		else
		{
			SnChannel.Play(_DestroyBonusSFX, "SFX_Pool", true);
		}
		
		mJetpackGame.mIdleMgr.ResetIdles();
		gameObject.SetActiveRecursively(false);
	}
}
