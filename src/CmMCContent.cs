/// <summary>
/// Traditional multiple-choice content for a round: each question has one right answer among
/// distractors.
/// </summary>
public class CmMCContent
{
	public CmMCQuestion[]	pQuestionList;
}
