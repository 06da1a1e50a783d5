/// <summary>
/// FS reward states.
/// </summary>
public enum FSRewardStates
{
    /// <summary>
    /// None is 0, so an unset field reads as None.
    /// </summary>
    None,
    EarnedBoth,
    EarnedWhite,
    EarnedGold,
    TryEarningGold,
    AlreadyEarnedBoth,
}
