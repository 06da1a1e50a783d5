// Plain stand-in for the script runtime: the built-in functions that the scripts call by name (typed arrays).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	/// <summary>The built-in functions of the script language; the scripts reach them through dynamic calls on typeof(Builtins).</summary>
	public static class Builtins
	{
		/// <summary>A new typed array of that length, every element at its default (null, 0, false).</summary>
		public static System.Array array(Type elementType, int length)
		{
			if (elementType == null) throw new ArgumentNullException(nameof(elementType));
			return System.Array.CreateInstance(elementType, length);
		}

		/// <summary>A new typed array holding the items of a sequence, each converted to the element type.</summary>
		public static System.Array array(Type elementType, IEnumerable items)
		{
			if (elementType == null) throw new ArgumentNullException(nameof(elementType));
			if (items == null) throw new ArgumentNullException(nameof(items));
			List<object> values = new List<object>();
			foreach (object item in items) values.Add(Runtime.RuntimeServices.Coerce(item, elementType));
			System.Array result = System.Array.CreateInstance(elementType, values.Count);
			for (int i = 0; i < values.Count; i++) result.SetValue(values[i], i);
			return result;
		}
	}
}
