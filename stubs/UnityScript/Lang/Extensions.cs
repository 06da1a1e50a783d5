// Plain stand-in for the script runtime: the members the script language adds to built-in types (array.length).
namespace UnityScript.Lang
{
	/// <summary>The script language's extra members of built-in types, called as static methods by the compiled scripts.</summary>
	public static class Extensions
	{
		/// <summary>array.length: the number of elements (all dimensions together).</summary>
		public static int get_length(System.Array a)
		{
			return a.Length;
		}

		/// <summary>string.length: the number of characters.</summary>
		public static int get_length(string s)
		{
			return s.Length;
		}
	}
}
