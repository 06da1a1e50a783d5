/// <summary>
/// A plain struct of seven public integer fields, all zero by default.
/// </summary>
public struct PathFinderNode
{
	public int 				F;
	public int 				G;
	public int 				H;
	public int 				X;
	public int 				Z;
	public int 				PX;
	public int 				PZ;
}
