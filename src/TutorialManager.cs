using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's tutorials. A tutorial is the table of that name in a tutorial data file (read
/// by UtDataIO), one record a step: the step shows its text (tfText) while its voice (tfVO, a clip
/// name) plays in the VO pool, and ends with the voice; a step without voice shows for
/// TEXT_SECONDS. After the last step the object that started the tutorial gets OnTutorialDone with
/// the tutorial's name. A stopped tutorial tells nobody.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	private const float		TEXT_SECONDS	= 4.0f;

	private static TutorialManager	mInstance	= null;

	private string		mName;
	private UtTable		mTable;
	private int			mStep;
	private uint		mPriority;
	private GameObject	mObject;
	private AudioClip	mClip;
	private SnIChannel	mChannel;
	private string		mText;
	private float		mTextTime;

	public static bool StartTutorial(TextAsset inData, string inName, bool inFirstTimeOnly)
	{
		return StartTutorial(inData, inName, inFirstTimeOnly, (uint)TutorialPriority.DEFAULT, null);
	}

	public static bool StartTutorial(TextAsset inData, string inName, bool inFirstTimeOnly, uint inPriority)
	{
		return StartTutorial(inData, inName, inFirstTimeOnly, inPriority, null);
	}

	public static bool StartTutorial(TextAsset inData, string inName, bool inFirstTimeOnly, TutorialPriority inPriority, GameObject inObject)
	{
		return StartTutorial(inData, inName, inFirstTimeOnly, (uint)inPriority, inObject);
	}

	/// <summary>
	/// Starts the named tutorial of the data and returns true; inObject (may be null) is told when it
	/// ends. It does not start, and false is returned, when it is first-time only and has played
	/// before (ProductData keeps the tutorials played), when a tutorial of higher priority is playing,
	/// or when the data holds no such tutorial. A tutorial that starts stops the one playing.
	/// </summary>
	public static bool StartTutorial(TextAsset inData, string inName, bool inFirstTimeOnly, uint inPriority, GameObject inObject)
	{
		if (inFirstTimeOnly && ProductData.TutorialComplete(inName))
			return false;
		if (IsTutorialPlaying() && inPriority < mInstance.mPriority)
			return false;

		Dictionary<string, UtTable> tables = new Dictionary<string, UtTable>();
		if (inData != null)
			UtDataIO.TableCollectionResAssign(inData.bytes, tables);
		UtTable table;
		if (!tables.TryGetValue(inName, out table) || table.GetRecordCount() == 0)
		{
			Debug.LogError("No tutorial " + inName + " in " + ((inData != null) ? inData.name : "no data"));
			return false;
		}

		StopTutorials();
		if (!mInstance)
			mInstance = new GameObject("PfTutorialManager").AddComponent<TutorialManager>();
		mInstance.mName = inName;
		mInstance.mTable = table;
		mInstance.mPriority = inPriority;
		mInstance.mObject = inObject;
		mInstance.mStep = -1;
		if (inFirstTimeOnly)
			ProductData.AddTutorial(inName);
		mInstance.NextStep();
		return true;
	}

	/// <summary>
	/// Stops the tutorial playing, and its voice.
	/// </summary>
	public static void StopTutorials()
	{
		if (!IsTutorialPlaying())
			return;
		mInstance.mTable = null;
		mInstance.mObject = null;
		mInstance.StopVoice();
	}

	public static bool IsTutorialPlaying()
	{
		return mInstance && mInstance.mTable != null;
	}

	private void NextStep()
	{
		StopVoice();
		mStep++;
		if (mStep >= mTable.GetRecordCount())
		{
			GameObject obj = mObject;
			mTable = null;
			mObject = null;
			if (obj != null)
				obj.SendMessage("OnTutorialDone", mName, SendMessageOptions.DontRequireReceiver);
			return;
		}

		mText = mTable.GetValue<string>(mTable.GetFieldIndex("tfText"), mStep);
		string voice = mTable.GetValue<string>(mTable.GetFieldIndex("tfVO"), mStep);
		mTextTime = TEXT_SECONDS;
		mClip = (voice != "") ? Resources.Load(voice, typeof(AudioClip)) as AudioClip : null;
		if (mClip != null)
		{
			mChannel = SnChannel.Play(mClip, "VO_Pool", true, gameObject);
			if (mChannel == null)
				mClip = null;
		}
	}

	/// <summary>
	/// Stops the step's voice if its channel still plays it.
	/// </summary>
	private void StopVoice()
	{
		AudioClip clip = mClip;
		mClip = null;
		if (mChannel != null && mChannel.pIsPlaying && mChannel.pAudioSource.clip == clip)
			mChannel.Stop();
		mChannel = null;
	}

	/// <summary>
	/// The step's voice has ended or was stopped: the next step follows.
	/// </summary>
	private void OnSnEvent(SnEvent inEvent)
	{
		if (mTable != null && mClip != null && inEvent.mClip == mClip && (inEvent.mType == SnEventType.END || inEvent.mType == SnEventType.STOP))
			NextStep();
	}

	void Update()
	{
		if (mTable != null && mClip == null)
		{
			mTextTime -= Time.deltaTime;
			if (mTextTime <= 0f)
				NextStep();
		}
	}

	void OnGUI()
	{
		if (mTable != null)
			GUI.Label(new Rect(40, 380, 560, 80), mText);
	}
}
