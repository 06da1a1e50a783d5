// Plain stand-in for the script runtime: the engine-aware dynamic services (calls that may start coroutines, for-in loops, struct write-back).
using System;
using System.Collections;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	/// <summary>
	/// The dynamic services that the compiler emits for untyped script code on top of RuntimeServices:
	/// a call that starts a coroutine when the callee is one, the enumerator of a for-in loop and the
	/// write-back of changed loop values and struct members.
	/// </summary>
	public static partial class UnityRuntimeServices
	{
		/// <summary>
		/// Calls a method by name like RuntimeServices.Invoke. When the method returns an IEnumerator and
		/// the target is a scriptBaseType (MonoBehaviour), the call is a coroutine call, as it would have
		/// been if the type had been known: the routine is started on the target with its
		/// StartCoroutine(IEnumerator) and the running coroutine is returned.
		/// </summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.InvokeMethod(target, name, args, out MethodInfo method);
			if (result is IEnumerator routine && method != null && method.ReturnType == typeof(IEnumerator)
				&& scriptBaseType != null && scriptBaseType.IsInstanceOfType(target))
			{
				MethodInfo start = target.GetType().GetMethod("StartCoroutine", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(IEnumerator) }, null);
				if (start != null) return start.Invoke(target, new object[] { routine });
			}
			return result;
		}

		/// <summary>
		/// The enumerator of a for-in loop over a value. Lists and arrays get one that can take the loop
		/// value back (see Update); other sequences (a Transform's children) their own enumerator; an
		/// enumerator is used as it is.
		/// </summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) throw new NullReferenceException("Cannot loop over null.");
			if (obj is IList list) return new ListLoopEnumerator(list);
			if (obj is IEnumerable sequence) return sequence.GetEnumerator();
			if (obj is IEnumerator enumerator) return enumerator;
			throw new InvalidCastException("Cannot loop over " + obj.GetType().FullName + ": it is not a sequence.");
		}

		/// <summary>
		/// Called at the end of each pass of a for-in loop with the loop variable. If the loop runs over a
		/// list or array and the variable holds a struct that was changed in the pass, the element is
		/// replaced by it. Objects are changed in place anyway and other sequences cannot be written, so
		/// then nothing is done (the scripts' two loops, over Transform children and over
		/// ParticleEmitters, are of this kind).
		/// </summary>
		public static void Update(IEnumerator e, object newValue)
		{
			if (e is ListLoopEnumerator loop) loop.Update(newValue);
		}

		/// <summary>
		/// Writes changed structs back along a member chain, innermost change first. For a.b.c.x = v with
		/// b and c structs, the scripts change a boxed copy of c and pass (b, "c", c) then (a, "b", b): each
		/// change is written to its target, and the chain goes on only while that target is itself a boxed
		/// struct. A change whose value is an object (not a struct) needs no write-back and ends the chain.
		/// </summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			if (changes == null) return;
			foreach (ValueTypeChange change in changes)
			{
				if (change == null || !change.Propagate()) break;
			}
		}
	}
}
