using System;
using System.Globalization;
using System.Text;

/// <summary>
/// String helpers.
/// </summary>
public static class UtStringUtil
{
	/// <summary>
	/// The number that the text gives, or inDefault when it gives none of type T.
	/// </summary>
	public static T ParseForNumber<T>(string inText, T inDefault)
	{
		try
		{
			return (T)Convert.ChangeType(inText.Trim(), typeof(T), CultureInfo.InvariantCulture);
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is NullReferenceException)
		{
			return inDefault;
		}
	}

	/// <summary>
	/// Breaks the text into lines of at most inWidth characters at the spaces between words; a word
	/// longer than that stays whole on its own line.
	/// </summary>
	public static string Wordwrap(string inText, int inWidth)
	{
		StringBuilder result = new StringBuilder();
		int lineLength = 0;
		foreach (string word in inText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (lineLength > 0 && lineLength + 1 + word.Length > inWidth)
			{
				result.Append('\n');
				lineLength = 0;
			}
			else if (lineLength > 0)
			{
				result.Append(' ');
				lineLength++;
			}
			result.Append(word);
			lineLength += word.Length;
		}
		return result.ToString();
	}
}
