/// <summary>
/// An answer of a multiple-choice question; pbCorrect tells a right answer from a distractor.
/// </summary>
public class CmMCAnswer : CmMCElement
{
	public bool		pbCorrect;
}
