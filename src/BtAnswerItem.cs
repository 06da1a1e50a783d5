using UnityEngine;

/// <summary>
/// An answer bubble of the roller quiz. The ball rolling into it answers the question: the bubble's
/// effect plays and the game gets ProcessAnswer with whether this answer is right and its result key.
/// Only the first answer of a question counts. The ball coming near plays the answer's voice once.
/// </summary>
public class BtAnswerItem : MonoBehaviour
{
	/// <summary>
	/// How near (in units) the ball comes before the answer's voice plays.
	/// </summary>
	private const float VO_PROXIMITY_RANGE = 4f;
	
	public GameObject		_Particle;
	
	[System.NonSerialized]
	public BtRollerSquash	mGame;
	[System.NonSerialized]
	public CmRK				mCmRK;
	[System.NonSerialized]
	public bool				mbIsCorrectAnswer;
	[System.NonSerialized]
	public AudioClip		mProximityVO;
	/// <summary>
	/// Whether the answer's texture was made for it (and is destroyed with it) rather than shared.
	/// </summary>
	[System.NonSerialized]
	public bool				pIsRenderTexture	= false;
	
	private GameObject		mParticle;
	private bool			mbInProximity;
	
	void OnEnable()
	{
		mbInProximity = false;
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		if (mGame == null || mGame.mAnsReached || inCollider.gameObject.GetComponent("RollerSquashBall") == null)
		{
			return;
		}
		
		if (_Particle != null)
		{
			mParticle = (GameObject)Instantiate(_Particle, transform.position, transform.rotation);
			mGame.pAnsItemParticle = mParticle;
		}
		mGame.ProcessAnswer(mbIsCorrectAnswer, mCmRK, this);
	}
	
	void Update()
	{
		if (mProximityVO == null || mGame == null || mGame.mAnsReached)
		{
			return;
		}
		bool near = (mGame._Ball.transform.position - transform.position).magnitude < VO_PROXIMITY_RANGE;
		if (near && !mbInProximity)
		{
			SnChannel.Play(mProximityVO, "VO_Pool", 0, true, null);
		}
		mbInProximity = near;
	}
	
	/// <summary>
	/// Another answer was chosen: this one's voice is no longer played.
	/// </summary>
	void HideContentAnswer()
	{
		mProximityVO = null;
	}
	
	/// <summary>
	/// Takes the answer's texture off, destroying it when it was made for the answer.
	/// </summary>
	public void ResetTexture()
	{
		Texture tex = UtUtilities.GetObjectTexture(gameObject, 0);
		if (tex != null)
		{
			UtUtilities.SetObjectTexture(gameObject, 0, null);
			if (pIsRenderTexture)
			{
				Destroy(tex);
			}
		}
	}
	
	public void DestroyParticleEffect()
	{
		if (mParticle != null)
		{
			Destroy(mParticle);
			mParticle = null;
		}
	}
}
