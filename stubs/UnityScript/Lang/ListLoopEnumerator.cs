// Plain stand-in for the script runtime: the enumerator of a for-in loop over a list, which can take the loop value back.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	/// <summary>Walks a list or array by index, so that UnityRuntimeServices.Update can store a changed struct back at the current index.</summary>
	internal sealed class ListLoopEnumerator : IEnumerator
	{
		private readonly IList mList;
		private int mIndex = -1;

		internal ListLoopEnumerator(IList inList)
		{
			mList = inList;
		}

		/// <summary>The element at the current index.</summary>
		public object Current
		{
			get
			{
				if (mIndex < 0 || mIndex >= mList.Count) throw new InvalidOperationException("The loop is not on an element.");
				return mList[mIndex];
			}
		}

		/// <summary>Steps to the next element; false past the end.</summary>
		public bool MoveNext()
		{
			if (mIndex < mList.Count) mIndex++;
			return mIndex < mList.Count;
		}

		/// <summary>Goes back to before the first element.</summary>
		public void Reset()
		{
			mIndex = -1;
		}

		/// <summary>Stores a struct loop value back at the current index if it differs from the element there.</summary>
		internal void Update(object inValue)
		{
			if (inValue == null || !inValue.GetType().IsValueType) return;
			if (mIndex < 0 || mIndex >= mList.Count || Equals(mList[mIndex], inValue)) return;
			if (mList is System.Array array) inValue = RuntimeServices.Coerce(inValue, array.GetType().GetElementType());
			mList[mIndex] = inValue;
		}
	}
}
