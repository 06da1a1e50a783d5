/*
 * Sets up the dancing avatar. Start stores this GameObject in a static slot and starts avatar data
 * loading. Each Update applies the loaded avatar once and starts the looping Idle animation. Once
 * the dance table reports loaded, it waits a few frames, then removes the load screen and starts
 * the tutorial on the dance UI. Animations are requested by broadcasting "Animate" to child
 * objects, and the last requested name is kept statically for GetLastAnimation.
 */
using UnityEngine;


public class AvatarDancer : MonoBehaviour 
{
	private bool mApplied;
	public bool _IsUer = true;
    private static string mLastAnimName = "";
    public  static GameObject pObject 
	{ 
		get { return mObject; }
	    set { mObject = value; }
	} 
	private static GameObject mObject;

    public int mLoadFrameCounter = 3;

	void Start()
	{	
		mObject = gameObject;
		AvatarData.Init();
    }

	// Continously load and set up the avatar
	void Update()
	{	
        if(AvatarData.pIsReady && !mApplied)
		{
			// The flag is set before applying, so the avatar is applied and Idle started only on
			// the first frame the data is ready.
			mApplied = true;
		    AvatarData.ApplyCurrent(mObject);
			CrossFadeAnimationLoop("Idle");
		}

        // With the default of 3, the load screen goes away on the third Update after the dance
        // data is loaded. After that the counter stays at 0, so this block runs once.
        if (mLoadFrameCounter > 0 && MenuDanceSongs.mDanceDataLoaded)
        {
            mLoadFrameCounter--;
            if (mLoadFrameCounter == 0)
            {
                RsResourceManager.DestroyLoadScreen();
                GameObject Obj = GameObject.Find("PfDanceUI");
                Obj.SendMessage("StartTutorial");
            }
        }
	}
	
    public static string GetLastAnimation()
    {
        return mLastAnimName;
    }

	
	AnimationState GetAnimationState(string animName)
	{
		return null;
	}
	
    void CrossFadeAnimationOnce(string animName)
    {
	    AvAvatarAnimation animation = new AvAvatarAnimation(animName);
	    animation.mWrapMode = WrapMode.Once;
	    BroadcastMessage("Animate", animation, SendMessageOptions.DontRequireReceiver);
       mLastAnimName = animName;
    }

    void CrossFadeAnimationLoop(string animName)
    {
	    AvAvatarAnimation animation = new AvAvatarAnimation(animName);
	    animation.mWrapMode = WrapMode.Loop;
	    BroadcastMessage("Animate", animation, SendMessageOptions.DontRequireReceiver);
        mLastAnimName = animName;
    }

    public bool IsAnimating()
    {
        Transform bone = transform.Find("Legs");
		
        // Only the animation on the child named "Legs" is checked.
        if (bone.animation.isPlaying)
        {
            return true;
        }
        else
        {
            return false;
        }		
    }
}
