using System.Collections.Generic;

/// <summary>
/// What is said for a question: the prompt clips by character, and the sets of negative feedback
/// clips by character.
/// </summary>
public class CmMCPrompt
{
	public Dictionary<string, CmStringList>		pAudio			= new Dictionary<string, CmStringList>();
	public Dictionary<string, CmStringList>[]	pNegFeedback	= new Dictionary<string, CmStringList>[0];
}
