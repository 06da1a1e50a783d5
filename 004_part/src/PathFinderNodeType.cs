/// <summary>
/// Node markers given as distinct powers of two, so they combine as bit flags.
/// </summary>
public enum PathFinderNodeType
{
    Start   = 1,
    End     = 2,
    Open    = 4,
    Close   = 8,
    Current = 16,
    Path    = 32
}
