/// <summary>
/// A multiple-choice question (or a many-to-many group): its prompt, the display area shown while
/// it is asked, and its answers.
/// </summary>
public class CmMCQuestion
{
	public CmMCPrompt	pPrompt;
	public CmMCElement	pDisplayArea;
	public CmMCAnswer[]	pAnswerList;
}
