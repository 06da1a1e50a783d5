/// <summary>
/// Six heuristic formula choices numbered from one, so a default zero matches none of them.
/// </summary>
public enum HeuristicFormula
{
    Manhattan = 1,
    MaxDXDY = 2,
    DiagonalShortCut = 3,
    Euclidean = 4,
    EuclideanNoSQR = 5,
    Custom1 = 6
}
