/// <summary>
/// Many-to-many multiple-choice content for a round: each group has several right answers among
/// several distractors.
/// </summary>
public class CmMCManyToMany
{
	public CmMCQuestion[]	pGroupList;
}
