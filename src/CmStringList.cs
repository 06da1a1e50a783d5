using System.Collections.Generic;

/// <summary>
/// A list of content strings, such as the voice clips one character speaks.
/// </summary>
public class CmStringList : List<string>
{
	public CmStringList() {}
	
	public CmStringList(IEnumerable<string> inItems) : base(inItems) {}
}
