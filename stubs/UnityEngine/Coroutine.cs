// Plain stand-in for the engine: a running coroutine, stepped once a frame by the driver.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A running coroutine; yielding one waits for it to end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly string mName;
		private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;
		private float mWaitUntil = -1f;
		private Coroutine mWaitFor;
		private int mLastFrame = -1;

		internal Coroutine(MonoBehaviour inOwner, IEnumerator inRoutine, string inName)
		{
			mOwner = inOwner;
			mName = inName;
			mStack.Push(inRoutine);
		}

		/// <summary>Whether the coroutine can go on this frame.</summary>
		internal bool Ready
		{
			get
			{
				if (mDone || mLastFrame == Time.frameCount) return false;
				if (mWaitFor != null && !mWaitFor.mDone) return false;
				return Time.time >= mWaitUntil;
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Step()
		{
			mLastFrame = Time.frameCount;
			mWaitFor = null;
			mWaitUntil = -1f;
			while (!mDone)
			{
				if (!mOwner || !mOwner.gameObject.activeInHierarchy) { mDone = true; return; }
				IEnumerator top = mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Driver.LogException(e); mDone = true; return; }
				if (!more)
				{
					mStack.Pop();
					if (mStack.Count == 0) mDone = true;
					continue;
				}
				object current = top.Current;
				if (current is WaitForSeconds w) mWaitUntil = Time.time + w.mSeconds;
				else if (current is Coroutine c) mWaitFor = c;
				else if (current is IEnumerator nested) { mStack.Push(nested); continue; }
				return;
			}
		}
	}
}
