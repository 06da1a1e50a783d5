using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content manager that a quiz game asks for the questions of the lesson in CmLessonData.
/// InitCM loads the lesson's content file (from the lesson's asset bundle) and then calls the game
/// back by the method name it was given; LoadContentFile takes the lesson's content table from that
/// file and calls back; GetContent makes a round of questions from the table. The results set from
/// BeginRound to EndRound are the round's.
/// A content table has one record a question (or many-to-many group): tfID; tfText, the lines the
/// display area shows; tfImage&lt;layout&gt; (such as tfImage128x128), its image; tfPrompt&lt;character&gt;
/// and tfNegFeedback&lt;character&gt; (such as tfPromptHost), the clips that character says to ask it
/// and after a wrong answer; tfCorrect and tfDistract, the texts of its right answers and
/// distractors.
/// </summary>
public class CmInterface
{
	private GameObject					mGameObject;
	private string						mInitCallback;
	private Dictionary<string, UtTable>	mTables		= new Dictionary<string, UtTable>();
	private UtTable						mContentTable;
	private bool						mRoundActive;
	private List<CmRK>					mSuccesses	= new List<CmRK>();
	private List<CmRK>					mFailures	= new List<CmRK>();
	
	/// <summary>
	/// Starts loading the lesson's content file; inCallback is sent to inGameObject once it is in.
	/// The file comes in on a later frame, as a download does, so the game can set up for the round
	/// (GetMinQuestionsPerRound) before it is called back.
	/// </summary>
	public void InitCM(GameObject inGameObject, string inCallback)
	{
		mGameObject = inGameObject;
		mInitCallback = inCallback;
		MonoBehaviour host = (MonoBehaviour)inGameObject.GetComponent(typeof(MonoBehaviour));
		host.StartCoroutine(LoadContentBundle());
	}
	
	private IEnumerator LoadContentBundle()
	{
		yield return null;
		RsResourceManager.Load("RS_CONTENT/Assets/" + CmLessonData.pAssetBundleName, new RsResourceEventHandler(ContentBundleReady));
	}
	
	private void ContentBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.LogError("Lesson content bundle " + inURL + " did not load");
		}
		if (inEvent != RsResourceLoadEvent.COMPLETE)
		{
			return;
		}
		TextAsset file = ((RsBundle)inObject).Load(CmLessonData.pContentFile) as TextAsset;
		if (file == null)
		{
			Debug.LogError("Lesson content file " + CmLessonData.pContentFile + " is not in " + inURL);
			return;
		}
		UtDataIO.TableCollectionResAssign(file.bytes, mTables);
		mGameObject.SendMessage(mInitCallback);
	}
	
	/// <summary>
	/// The number of questions a round of the lesson has.
	/// </summary>
	public int GetMinQuestionsPerRound()
	{
		return CmLessonData.pMinQuestionsPerRound;
	}
	
	/// <summary>
	/// Takes the lesson's content table from the content file and sends inCallback to the game.
	/// </summary>
	public void LoadContentFile(string inCallback)
	{
		if (!mTables.TryGetValue(CmLessonData.pContentTableName, out mContentTable))
		{
			Debug.LogError("Lesson content file " + CmLessonData.pContentFile + " has no table " + CmLessonData.pContentTableName);
			return;
		}
		mGameObject.SendMessage(inCallback);
	}
	
	public void BeginRound()
	{
		mRoundActive = true;
		mSuccesses.Clear();
		mFailures.Clear();
	}
	
	public void SetResultSuccess(CmRK inRK)
	{
		mSuccesses.Add(inRK);
	}
	
	public void SetResultFailure(CmRK inRK)
	{
		mFailures.Add(inRK);
	}
	
	/// <summary>
	/// Ends the round, passed or not, and logs its results; false when no round was begun.
	/// </summary>
	public bool EndRound(bool inPassed)
	{
		if (!mRoundActive)
		{
			return false;
		}
		mRoundActive = false;
		Debug.Log("Lesson " + CmLessonData.pLessonID + " round " + (inPassed ? "passed" : "failed") + ": "
			+ mSuccesses.Count + " right, " + mFailures.Count + " wrong");
		return true;
	}
	
	/// <summary>
	/// A round of inMinQuestions questions from the content table: a CmMCContent for
	/// "MCContentTraditional", a CmMCManyToMany for "MCContentMany". Each question has NumCorrect
	/// right answers (1 unless inParams says) and NumDistract distractors; with inRandomize the
	/// questions and answers come in random order. A question is used once a round unless AllowDups
	/// is set. Voice clips are read for the characters inElementNames, images for the layouts inTypes.
	/// </summary>
	public T GetContent<T>(int inMinQuestions, bool inRandomize, string inContentName, string[] inElementNames, string[] inTypes, Dictionary<string, object> inParams) where T : class
	{
		int numCorrect = inParams.ContainsKey("NumCorrect") ? (int)inParams["NumCorrect"] : 1;
		int numDistract = inParams.ContainsKey("NumDistract") ? (int)inParams["NumDistract"] : 0;
		bool allowDups = inParams.ContainsKey("AllowDups") && (bool)inParams["AllowDups"];
		
		List<CmMCQuestion> questions = new List<CmMCQuestion>();
		List<int> unused = new List<int>();
		bool refilled = false;
		while (questions.Count < inMinQuestions)
		{
			if (unused.Count == 0)
			{
				if ((refilled && !allowDups) || mContentTable.GetRecordCount() == 0)
				{
					break;
				}
				for (int i = 0; i < mContentTable.GetRecordCount(); i++)
				{
					unused.Add(i);
				}
				if (inRandomize)
				{
					Shuffle(unused);
				}
				refilled = true;
			}
			questions.Add(MakeQuestion(mContentTable.GetRecord(unused[0]), numCorrect, numDistract, inRandomize, inElementNames, inTypes));
			unused.RemoveAt(0);
		}
		if (questions.Count < inMinQuestions)
		{
			Debug.LogError("Content table " + mContentTable.pName + " has " + questions.Count + " questions for a round of " + inMinQuestions);
		}
		
		object content = null;
		if (inContentName == "MCContentTraditional")
		{
			CmMCContent mc = new CmMCContent();
			mc.pQuestionList = questions.ToArray();
			content = mc;
		}
		else if (inContentName == "MCContentMany")
		{
			CmMCManyToMany many = new CmMCManyToMany();
			many.pGroupList = questions.ToArray();
			content = many;
		}
		else
		{
			Debug.LogError("No content of kind " + inContentName);
		}
		return content as T;
	}
	
	private CmMCQuestion MakeQuestion(UtRecord inRec, int inNumCorrect, int inNumDistract, bool inRandomize, string[] inElementNames, string[] inTypes)
	{
		string id = GetString(inRec, "tfID");
		CmMCQuestion q = new CmMCQuestion();
		
		q.pDisplayArea = new CmMCElement();
		q.pDisplayArea.pID = id;
		q.pDisplayArea.pRK = new CmRK(id, id);
		q.pDisplayArea.pText = GetStrings(inRec, "tfText");
		foreach (string type in inTypes)
		{
			string image = GetString(inRec, "tfImage" + type);
			if (image.Length > 0)
			{
				if (q.pDisplayArea.pImage == null)
				{
					q.pDisplayArea.pImage = new Dictionary<string, string>();
				}
				q.pDisplayArea.pImage[type] = image;
			}
		}
		
		q.pPrompt = new CmMCPrompt();
		Dictionary<string, CmStringList> negFeedback = new Dictionary<string, CmStringList>();
		foreach (string character in inElementNames)
		{
			if (inRec.pTable.GetFieldIndex("tfPrompt" + character) >= 0)
			{
				q.pPrompt.pAudio[character] = new CmStringList(GetStrings(inRec, "tfPrompt" + character));
			}
			List<string> neg = GetStrings(inRec, "tfNegFeedback" + character);
			if (neg.Count > 0)
			{
				negFeedback[character] = new CmStringList(neg);
			}
		}
		if (negFeedback.Count > 0)
		{
			q.pPrompt.pNegFeedback = new Dictionary<string, CmStringList>[] { negFeedback };
		}
		
		List<CmMCAnswer> answers = PickAnswers(id, GetStrings(inRec, "tfCorrect"), true, inNumCorrect, inRandomize);
		answers.AddRange(PickAnswers(id, GetStrings(inRec, "tfDistract"), false, inNumDistract, inRandomize));
		if (inRandomize)
		{
			Shuffle(answers);
		}
		q.pAnswerList = answers.ToArray();
		return q;
	}
	
	/// <summary>
	/// inCount answers out of the texts, in random order with inRandomize, else the first ones.
	/// </summary>
	private List<CmMCAnswer> PickAnswers(string inQuestionID, List<string> inTexts, bool inCorrect, int inCount, bool inRandomize)
	{
		List<int> order = new List<int>();
		for (int i = 0; i < inTexts.Count; i++)
		{
			order.Add(i);
		}
		if (inRandomize)
		{
			Shuffle(order);
		}
		if (inTexts.Count < inCount)
		{
			Debug.LogError("Question " + inQuestionID + " has " + inTexts.Count + (inCorrect ? " right answers" : " distractors") + ", " + inCount + " are asked for");
		}
		
		List<CmMCAnswer> answers = new List<CmMCAnswer>();
		for (int i = 0; i < inCount && i < order.Count; i++)
		{
			CmMCAnswer a = new CmMCAnswer();
			a.pID = inQuestionID + (inCorrect ? "_C" : "_D") + order[i];
			a.pText = new List<string>();
			a.pText.Add(inTexts[order[i]]);
			a.pbCorrect = inCorrect;
			a.pRK = new CmRK(inQuestionID, a.pID);
			answers.Add(a);
		}
		return answers;
	}
	
	private static string GetString(UtRecord inRec, string inField)
	{
		int field = inRec.pTable.GetFieldIndex(inField);
		return (field < 0) ? "" : inRec.GetValue<string>(field);
	}
	
	private static List<string> GetStrings(UtRecord inRec, string inField)
	{
		List<string> values = new List<string>();
		int field = inRec.pTable.GetFieldIndex(inField);
		for (int i = 0; i < inRec.GetArraySize(field); i++)
		{
			values.Add(inRec.GetArrayElementValue<string>(field, i));
		}
		return values;
	}
	
	private static void Shuffle<E>(List<E> ioList)
	{
		for (int i = ioList.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			E e = ioList[i];
			ioList[i] = ioList[j];
			ioList[j] = e;
		}
	}
}
