// Plain stand-in for the engine: the base of every script, with coroutines and delayed calls.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The base of the game's scripts; the engine calls their messages by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Starts a coroutine; it runs at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator inRoutine) { return StartCoroutine(inRoutine, null); }

		/// <summary>Starts the coroutine method of that name.</summary>
		public Coroutine StartCoroutine(string inMethod) { return StartCoroutine(inMethod, null); }

		/// <summary>Starts the coroutine method of that name with one argument.</summary>
		public Coroutine StartCoroutine(string inMethod, object inValue)
		{
			MethodInfo m = Driver.FindMessage(GetType(), inMethod, inValue);
			if (m == null) { Debug.LogError("Coroutine '" + inMethod + "' couldn't be started!"); return null; }
			object routine = Driver.Call(this, m, m.GetParameters().Length == 0 ? null : new[] { inValue });
			return routine is IEnumerator e ? StartCoroutine(e, inMethod) : null;
		}

		private Coroutine StartCoroutine(IEnumerator inRoutine, string inName)
		{
			if (inRoutine == null) return null;
			Coroutine c = new Coroutine(this, inRoutine, inName);
			Driver.mCoroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Stops the coroutines started by that method name.</summary>
		public void StopCoroutine(string inMethod)
		{
			foreach (Coroutine c in Driver.mCoroutines) if (c.mOwner == this && c.mName == inMethod) c.mDone = true;
		}

		/// <summary>Stops the given coroutine.</summary>
		public void StopCoroutine(Coroutine inRoutine) { if (inRoutine != null) inRoutine.mDone = true; }

		/// <summary>Stops every coroutine of this script.</summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Driver.mCoroutines) if (c.mOwner == this) c.mDone = true;
		}

		/// <summary>Calls the method of that name after a delay in game time.</summary>
		public void Invoke(string inMethod, float inDelay) { InvokeRepeating(inMethod, inDelay, -1f); }

		/// <summary>Calls the method of that name after a delay, then at each interval.</summary>
		public void InvokeRepeating(string inMethod, float inDelay, float inRate)
		{
			Driver.mInvokes.Add(new Driver.Invocation { mTarget = this, mMethod = inMethod, mTime = Time.time + inDelay, mRate = inRate });
		}

		/// <summary>Cancels the pending calls of that name.</summary>
		public void CancelInvoke(string inMethod) { Driver.mInvokes.RemoveAll(i => i.mTarget == this && i.mMethod == inMethod); }

		/// <summary>Cancels every pending call of this script.</summary>
		public void CancelInvoke() { Driver.mInvokes.RemoveAll(i => i.mTarget == this); }

		/// <summary>Whether a call of that name is pending.</summary>
		public bool IsInvoking(string inMethod) { return Driver.mInvokes.Exists(i => i.mTarget == this && i.mMethod == inMethod); }

		/// <summary>Writes to the log.</summary>
		public static void print(object inMessage) { Debug.Log(inMessage); }
	}
}
