// Plain stand-in for the script runtime: the script language's growable Array of untyped values.
using System;
using System.Collections;
using System.Text;

namespace UnityScript.Lang
{
	/// <summary>
	/// The scripts' dynamic array (JavaScript-like): untyped values, nulls allowed, grows at the end.
	/// It is a CollectionBase, so Count, Clear, RemoveAt and enumeration come from there.
	/// </summary>
	public class Array : CollectionBase
	{
		/// <summary>An empty array.</summary>
		public Array()
		{
		}

		/// <summary>An array of that length, every element null (new Array(n) in the scripts sets its length, not a capacity).</summary>
		public Array(int length)
		{
			if (length < 0) throw new ArgumentOutOfRangeException(nameof(length));
			for (int i = 0; i < length; i++) InnerList.Add(null);
		}

		/// <summary>An array holding the items of a sequence, in order.</summary>
		public Array(IEnumerable items)
		{
			if (items == null) throw new ArgumentNullException(nameof(items));
			foreach (object item in items) InnerList.Add(item);
		}

		/// <summary>The number of elements. Setting it cuts the end off or appends nulls.</summary>
		public int length
		{
			get { return InnerList.Count; }
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
				if (value < InnerList.Count) InnerList.RemoveRange(value, InnerList.Count - value);
				while (InnerList.Count < value) InnerList.Add(null);
			}
		}

		/// <summary>The element at an index. Setting past the end first grows the array with nulls.</summary>
		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				if (index >= InnerList.Count) length = index + 1;
				InnerList[index] = value;
			}
		}

		/// <summary>Appends a value.</summary>
		public void Add(object value)
		{
			InnerList.Add(value);
		}

		/// <summary>Appends a value and returns the new length.</summary>
		public int Push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		/// <summary>Removes and returns the first element; null when the array is empty.</summary>
		public object Shift()
		{
			if (InnerList.Count == 0) return null;
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		/// <summary>
		/// A typed copy (int[], Vector2[] …) of the elements, each converted to the element type; a null
		/// element becomes the type's default (0 for numbers, a zero struct).
		/// </summary>
		public System.Array ToBuiltin(Type type)
		{
			if (type == null) throw new ArgumentNullException(nameof(type));
			System.Array result = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
			{
				object item = InnerList[i];
				if (item != null) result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(item, type), i);
			}
			return result;
		}

		/// <summary>Nulls are allowed (CollectionBase refuses them by default).</summary>
		protected override void OnValidate(object value)
		{
		}

		/// <summary>The elements' texts joined with commas, as the script language prints an Array.</summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (i > 0) text.Append(',');
				text.Append(InnerList[i]);
			}
			return text.ToString();
		}
	}
}
