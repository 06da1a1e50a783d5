/*
 * Runs the post-show judging screen as a state machine driven by sound events.
 * InitializeJudgeScreen fills in the result labels and enters PlayScores. Each time a state's clip
 * ends, OnSnEvent moves PlayScores to Clapping, then to Deliberating, then to Feedback. Feedback
 * walks the three judges in turn, showing each one's JudgeReactions emoticon and voice line for a
 * score that rises by JudgeModifier per judge, and Done restarts the background music. Pressing A
 * ends the screen at any point and returns the game to DressingRoom.
 */
using UnityEngine;

public class UiShowJudges : UiInterface
{
    /// <summary>
    /// One entry per judge, indexed like mJudges; the loops here assume three.
    /// </summary>
    public JudgeReactions[] mJudgeReactions = new JudgeReactions[3];
    /// <summary>
    /// With an optimal score of 42, the judges are fed 37, 42 and 47, which gives Negative,
    /// InBetween and InBetween.
    /// </summary>
    public int JudgeModifier = 5;
    

	public AudioClip	_SndJudgesDeliberate;
	public AudioClip	_SndJudgeScore;
	public AudioClip	_SndApplause;

    private UiItem			mWiiContinueBtn;
    private GameObject[]	mJudges = new GameObject[3];
    private float mPlayerCurrentScores;
	private static float	JudgeFeedbackTime = 3.0f;

    private JudgeStates		mJudgeStates = JudgeStates.Clapping;

    private string			mOpponentPlayerName = "";
    /// <summary>
    /// Takes the AI name list entry from FashionShowMain while an instance exists, so the stored
    /// value is used only when there is none.
    /// </summary>
    public string pOpponentPlayerName
    {
        get
        {
            if (FashionShowMain.pInstance != null)
                return FashionShowMain.pInstance._AIAvatarNames[FashionShowMain.pInstance.pOpponentPlayerNameIndex];
            else
                return mOpponentPlayerName;
        }
        set { mOpponentPlayerName = value; }
    }

    public override void Initialize()
    {
        base.Initialize();

        // InitializeJudgeScreen uses this button, so Initialize must run first.
        mWiiContinueBtn = FindItem("WiiButtonA");
    }

    public void InitializeJudgeScreen()
    {
        mWiiContinueBtn.SetVisibility(true);

        UiText	txtName = (UiText)FindItem("TxtResult01Name");
                txtName.SetText("Your score");
        UiText	txtPts	= (UiText)FindItem("TxtResult01Pts");
		        txtPts.SetText("");

        // Opponent i fills row i+2 (i=0 gives "TxtResult02Name"), and every opponent row shows the
        // same name.
        for (int i = 0; i < FashionShowMain.pInstance._NumberOfOpponents; i++)
        {
            UiText txtName2 = (UiText)FindItem("TxtResult0" + (i + 2) + "Name");
            txtName2.SetText(pOpponentPlayerName + " score");
            UiText txtPts2 = (UiText)FindItem("TxtResult0" + (i + 2) + "Pts");
            txtPts2.SetText("");
        }

        // The lookup order fixes the judge index used by mJudgeReactions and NextJudgeFeedback.
        mJudges[0] = GameObject.Find("Judges/PfMerman01");
        mJudges[1] = GameObject.Find("Judges/PfMera");
        mJudges[2] = GameObject.Find("Judges/PfMerman02");

        // Starts one modifier below the optimal score; OnSnEvent adds it back after each of the
        // first two judges.
        mPlayerCurrentScores = FashionShowMain.pInstance.pAvatar._OptimalScore - JudgeModifier;
        ChangeState(JudgeStates.PlayScores);

    }

    void ChangeState(JudgeStates judgeState)
    {
        mJudgeStates = judgeState;
        switch (mJudgeStates)
        {
            case JudgeStates.Clapping:

				// Music is paused for the applause and restarted only in Done or
				// FinishJudgeScreen.
				SnChannel.PausePool("Music_Pool");
				SnChannel.Play(_SndApplause, "", 0, true, gameObject);

                foreach (GameObject a in mJudges)
                {
                    FashionShowMain.pInstance.CrossFadeQueued(a, "FashionClap", 0.2f, QueueMode.PlayNow);
                }

                break;
            case JudgeStates.Deliberating:

				SnChannel.Play(_SndJudgesDeliberate,"", 0, true, gameObject);

                FashionShowMain.pInstance.CrossFadeQueued(mJudges[0], "FashionIdle01", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[1], "FashionIdle", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[2], "FashionIdle02", 0.2f, QueueMode.PlayNow);

                break;
            case JudgeStates.PlayScores:

				SnChannel.Play(_SndJudgeScore, "", 0, true, gameObject);

                //score
                DisplayUserScores();
                // Scores appear at the start of the sequence, while the score sound plays.
                DisplayAIScores();

                FashionShowMain.pInstance.CrossFadeQueued(mJudges[0], "SwimIdle", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[1], "IdleNorm", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[2], "SwimIdle", 0.2f, QueueMode.PlayNow);

                break;

            case JudgeStates.Feedback:

                FashionShowMain.pInstance.CrossFadeQueued(mJudges[0], "SwimIdle", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[1], "IdleNorm", 0.2f, QueueMode.PlayNow);
                FashionShowMain.pInstance.CrossFadeQueued(mJudges[2], "SwimIdle", 0.2f, QueueMode.PlayNow);

                // The index is reset before the delayed first call, because NextJudgeFeedback
                // reads it to choose the judge.
                mCurrentJudgeFeedbackIndex = 0;
                Invoke("NextJudgeFeedback", 0.5f);

                break;

            case JudgeStates.Done:

                // Music restarts only when an avatar creator and its background clip both exist.
                if (FashionShowMain.pInstance.pAvAvatarCreator != null)
                {
                    if (FashionShowMain.pInstance.pAvAvatarCreator._BackgroundMusic._AudioClip != null)
					    SnChannel.Play(FashionShowMain.pInstance.pAvAvatarCreator._BackgroundMusic._AudioClip, "Music_Pool", 0, true, gameObject);

                }
                break;
        }

    }

    /// <summary>
    /// Stays at -1 until Feedback begins, so no judge branch in OnSnEvent can match earlier.
    /// </summary>
    private int mCurrentJudgeFeedbackIndex = -1;
    
    private void NextJudgeFeedback()
    {
        Vector3 pos = mJudges[mCurrentJudgeFeedbackIndex].transform.position;
        Quaternion rot = mJudges[mCurrentJudgeFeedbackIndex].transform.rotation;

        //override default position
        if (mCurrentJudgeFeedbackIndex == 1)
        {
            // The emoticon floats above the judge's pivot: 1.4 units for judge 1 and 1 unit for
            // the other two.
            pos += Vector3.up * 1.4f;
        }
        else
        {
            pos += Vector3.up;
        }

        //play the next judge reaction
        mJudgeReactions[mCurrentJudgeFeedbackIndex].PlayJudgeFeedback(mPlayerCurrentScores, pos , rot, gameObject);
    }

    public override void Update()
    {
        base.Update();
        if (_Visible == false)
            return;

        WiiRemote remote = WiiInput.GetControllerState(0);

        if (mClickProcessedFrame != Time.frameCount)
        {
            // Accepts the Wii A button, or the A key when running in the editor.
            if (remote.GetButtonUp(WiiButton.A) || (Application.isEditor && Input.GetKeyUp("a")))
            {
                UiInterface.MarkInputProcessed();
                Input.ResetInputAxes();

                FinishJudgeScreen();

            }

        }

    }

    void FinishJudgeScreen()
    {
        // Presses while the game is paused do nothing.
        if (!WiiFrameUpdate.pIsGamePaused)
        {
			SnChannel.StopAll();

            // Cancels a first-judge call still waiting on its 0.5 s delay, so no emoticon appears
            // after the screen ends.
            CancelInvoke("NextJudgeFeedback");

            //destroy any playing emoticons
            for(int i = 0 ; i < 3 ; i++)
            {
                if(mJudgeReactions[i] != null)
                    mJudgeReactions[i].DestroyEmoticon();
            }

			if (FashionShowMain.pInstance.pAvAvatarCreator != null)
			{
				if (FashionShowMain.pInstance.pAvAvatarCreator._BackgroundMusic._AudioClip != null)
					SnChannel.Play(FashionShowMain.pInstance.pAvAvatarCreator._BackgroundMusic._AudioClip, "Music_Pool", 0, true, gameObject);

            }

            // Hands control back to the dressing room.
            FashionShowMain.pInstance.pGameState = GameStates.DressingRoom;
        }
    }

	public void OnSnEvent(SnEvent sndEvent)
	{
		// Only clip-end events advance the sequence; each check compares the finished clip with
		// the clip that ends a particular stage.
		if(sndEvent.mType == SnEventType.END)
		{
            if(sndEvent.mClip == _SndJudgeScore)
            {
                ChangeState(JudgeStates.Clapping);
            } 
            if(sndEvent.mClip == _SndApplause)
            {
                ChangeState(JudgeStates.Deliberating);
            }
            if(sndEvent.mClip == _SndJudgesDeliberate)
            {
                ChangeState(JudgeStates.Feedback);
            }

            //first judge completed
            if(mCurrentJudgeFeedbackIndex == 0 && sndEvent.mClip == mJudgeReactions[0].pCurrentJudgeVO)
            {
                //destroy the emo
                mJudgeReactions[mCurrentJudgeFeedbackIndex].DestroyEmoticon();
                // Raises the score for the next judge, for example from 37 to 42.
                mPlayerCurrentScores += JudgeModifier;
                //increment judge index
                mCurrentJudgeFeedbackIndex++;
                //play next judge
                NextJudgeFeedback();
            }
            //second judge completed
            if(mCurrentJudgeFeedbackIndex == 1 && sndEvent.mClip == mJudgeReactions[1].pCurrentJudgeVO)
            {
                //destroy the emo
                mJudgeReactions[mCurrentJudgeFeedbackIndex].DestroyEmoticon();
                mPlayerCurrentScores += JudgeModifier;
                //increment judge index
                mCurrentJudgeFeedbackIndex++;
                //play next judge
                NextJudgeFeedback();
            }
            //third judge completed
            if (mCurrentJudgeFeedbackIndex == 2 && sndEvent.mClip == mJudgeReactions[2].pCurrentJudgeVO)
            {
                //destroy the emo
                mJudgeReactions[mCurrentJudgeFeedbackIndex].DestroyEmoticon();
                // After the third judge, the index returns to 0 and Done restarts the music.
                mCurrentJudgeFeedbackIndex = 0;
                ChangeState(JudgeStates.Done);
            }
		}
	}

    void DisplayUserScores()
    {
        UiText txtPts = (UiText)FindItem("TxtResult01Pts");

        int finalScore = 0;
        // The raw flag chooses between the non-optimal and optimal score for display.
        if (FashionShowMain.pInstance._IsDisplayRawScores == true)
        {
            finalScore = FashionShowMain.pInstance.pAvatar._NonOptimalScore;
        }
        else
        {
            finalScore = FashionShowMain.pInstance.pAvatar._OptimalScore;
        }
        txtPts.SetText(finalScore.ToString());
    }

    void DisplayAIScores()
    {
        // Opponent i appears in row i+2, following the order of pOpponents.
        for (int i = 0; i < FashionShowMain.pInstance._NumberOfOpponents; i++)
        {
            UiText txtPts = (UiText)FindItem("TxtResult0" + (i + 2) + "Pts");

            int finalScore = 0;
            if (FashionShowMain.pInstance._IsDisplayRawScores == true)
            {
                finalScore = FashionShowMain.pInstance.pOpponents[i]._NonOptimalScore;
            }
            else
            {
                finalScore = FashionShowMain.pInstance.pOpponents[i]._OptimalScore;
            }
            txtPts.SetText(finalScore.ToString());

        }
    }
    
}
