/// <summary>
/// Result key: names one element of a lesson's content (a question's display area or one of its
/// answers) when a result is recorded for it.
/// </summary>
public class CmRK
{
	public string	mQuestionID;
	public string	mElementID;
	
	public CmRK(string inQuestionID, string inElementID)
	{
		mQuestionID = inQuestionID;
		mElementID = inElementID;
	}
	
	public override string ToString()
	{
		return mQuestionID + "/" + mElementID;
	}
}
