using System.Collections.Generic;

/// <summary>
/// One piece of multiple-choice content: its text lines, its images by layout (such as "128x128"),
/// its voice clips by character (such as "Host") and its result key. Parts the content does not
/// have are null.
/// </summary>
public class CmMCElement
{
	public string							pID;
	public List<string>						pText;
	public Dictionary<string, string>		pImage;
	public Dictionary<string, CmStringList>	pVo;
	public CmRK								pRK;
}
