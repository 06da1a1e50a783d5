/// <summary>
/// The priority of a tutorial, as TutorialManager.StartTutorial takes it: a tutorial does not start
/// while one of higher priority plays.
/// </summary>
public enum TutorialPriority
{
	DEFAULT = 2,
}
