/// <summary>
/// Tutorial kinds, passed to TutorialManager.StartTutorial as the tutorial's priority: an important
/// tutorial ranks above TutorialPriority.DEFAULT.
/// </summary>
public enum TutorialFlags
{
	TutorialTypeImportant = 3,
}
