using UnityEngine;

/// <summary>
/// Answer box in the jetpack quiz; flying through it or shooting it reports an answer to the game.
/// </summary>
public class JetPackAnswerItem : MonoBehaviour
{
	// This defined the delay used when the player hits an
	//  answer and something has to happen before actually
	//  moving ahead in play.  For example, it could be used
	//  to play an effect, such as the text exploding on wrong
	//  answer.  We just need a little delay to let the effect
	//  play through.
	const float PARTICLE_EFFECT_DELAY = 0.25f;

	// Do not play VO until player is this close to the answer box
	const float VO_PROXIMITY_RANGE_SQR = 100.0f;
	
	public Transform[] _CorrectParticles;
	public Transform[] _WrongParticles;
	[System.NonSerialized]
	public JetpackGame mJetpackGame;
	[System.NonSerialized]
	public CmRK mCmRK;
	[System.NonSerialized]
	public bool mbAboutToBeDeactivated;
	
	bool mDestroyDelayTimerActive;
	float mDestroyDelayTime;
	public bool mbIsCorrectAnswer;
	
	// Tell the play controller if this is a RenderTexture billboard visual
	public bool pIsRenderTexture = false;
	
	[System.NonSerialized]
	public AudioClip mProximityVO;
	bool mbInProximity;
	
	/// <summary>
	/// Objects are reused by toggling active, so per-use state is reset here.
	/// </summary>
	void OnEnable()
	{
		mbAboutToBeDeactivated = false;
		mProximityVO = null;
		mbInProximity = false;
		
		mDestroyDelayTimerActive = false;
	}
	public void OnTriggerEnter (Collider inCollider)
	{
		if (mbAboutToBeDeactivated == true) //== The item is already deactivating. so ignore it, we don't want double processing!
		{
			return;
		}
		
		bool lbCorrectAnswer;
		bool lbProjectile = inCollider.gameObject.name == "PfJetProjectile(Clone)";
		
		// Shooting counts as correct only for a wrong answer: shooting the right answer is the
		// mistake.
		if (lbProjectile == true)
		{
			if (mbIsCorrectAnswer == true)
			{
				lbCorrectAnswer = false;
			}
			else
			{
				lbCorrectAnswer = true;
			}
			
			//===== destroy the projectile ======
			Destroy(inCollider.gameObject);
		}
		else if (inCollider.gameObject.name == "PfAvatar")
		{
			if (mbIsCorrectAnswer == true)
			{
				Debug.Log("Correct!  You ran through a right answer!");
				lbCorrectAnswer = true;
			}
			else
			{
				Debug.Log("Wrong!  You ran through a wrong answer!");
				lbCorrectAnswer = false;
			}
		}
		else
		{
			return;
		}
		
		//===== process the answer =======
		mJetpackGame.ProcessAnswer(lbCorrectAnswer, mCmRK, lbProjectile, this);
	}
	
	public void ResetTexture() {
		// We need to destroy the RenderTexture it was using
		//  if this billboard is set to one.  Otherwise, we
		//  will leak memory.
		Texture tex = UtUtilities.GetObjectTexture(gameObject, 2);
		if(tex != null) {
			// Set to null to break reference form game object
			UtUtilities.SetObjectTexture(gameObject, 2, null);
			// Only render textures are destroyed; shared textures are just unlinked.
			if(pIsRenderTexture) {
				Object.Destroy(tex);
			}
		}
	}
    public void Update () {
		if (mDestroyDelayTimerActive == true)
		{
			// Deactivation waits for PARTICLE_EFFECT_DELAY, 0.25 s, so the effects can play.
			if (Time.time > mDestroyDelayTime)
			{
				mDestroyDelayTimerActive = false;
				ResetTexture();
				
				gameObject.SetActiveRecursively(false);
			}
		}
		
		if(mProximityVO != null) {
			Vector3 playerPos = AvAvatar.GetPosition();
			Vector3 itemDist = playerPos - transform.position;
			
			SnIChannel channel = SnChannel.FindChannel("VO_Pool", "VOChannel");
			// Squared distance avoids a square root; 100 means within 10 units.
			if(itemDist.sqrMagnitude < VO_PROXIMITY_RANGE_SQR) {
				if(!mbInProximity) {
					mbInProximity = true;
					// Avoids restarting the clip if the VO channel already has it loaded.
					if(channel.pAudioSource.clip != mProximityVO) {
						SnChannel.Play (mProximityVO, "VO_Pool", 0, true, gameObject);
					}
				} 
			} else {
				mbInProximity = false;
			}
		}
	}
	
	void PlayParticleEffects(Transform[] particleArray)
	{
		foreach (Transform source in particleArray)
		{
			Transform e = (Transform)Instantiate(source, transform.position, transform.rotation);
			
			// Check for a particle emitter in this prefab and its children
			Component[] comArray = e.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
			
			// There may be more than one emitter...
			foreach(ParticleEmitter pe in comArray) {
				pe.emit = true;
			}
		}	
	}
	
	public void PlayCorrectEffects()
	{
		PlayParticleEffects(_CorrectParticles);
		StartEffectDelayTimer();
	}
	
	public void PlayWrongEffects()
	{
		PlayParticleEffects(_WrongParticles);
		StartEffectDelayTimer();
	}
	
	public void StartEffectDelayTimer()
	{
		mDestroyDelayTime = Time.time + PARTICLE_EFFECT_DELAY;
		mDestroyDelayTimerActive = true;
		// Set at once so any trigger during the delay is ignored.
		mbAboutToBeDeactivated = true;
	}
}
