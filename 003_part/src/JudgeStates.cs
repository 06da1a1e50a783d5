/// <summary>
/// Judge states.
/// </summary>
public enum JudgeStates
{
    /// <summary>
    /// None is 0, so an unset field reads as None.
    /// </summary>
    None,
    Clapping,
    Deliberating,
    PlayScores,
    Feedback,
    Done
}
