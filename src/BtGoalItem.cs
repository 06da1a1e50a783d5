using UnityEngine;

/// <summary>
/// The goal of a roller quiz stage. It opens once a question is answered (SetGoalActive); the ball
/// rolling into the open goal plays its effect and completes the stage (OnStageComplete).
/// </summary>
public class BtGoalItem : MonoBehaviour
{
	public GameObject		_Particle;
	
	[System.NonSerialized]
	public BtRollerSquash	mGame;
	
	private bool			mActive		= false;
	private GameObject		mParticle;
	
	void SetGoalActive(bool inActive)
	{
		mActive = inActive;
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		if (!mActive || mGame == null || inCollider.gameObject.GetComponent("RollerSquashBall") == null)
		{
			return;
		}
		
		mActive = false;
		if (_Particle != null)
		{
			mParticle = (GameObject)Instantiate(_Particle, transform.position, transform.rotation);
			mGame.pGoalItemParticle = mParticle;
		}
		mGame.OnStageComplete(this);
	}
	
	/// <summary>
	/// The stage is cleared away: the goal's effect goes with it.
	/// </summary>
	public void OnDestory()
	{
		if (mParticle != null)
		{
			Destroy(mParticle);
			mParticle = null;
		}
	}
}
