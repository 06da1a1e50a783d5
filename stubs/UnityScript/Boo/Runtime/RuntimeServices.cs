// Plain stand-in for the script runtime: the dynamic operations of decompiled UnityScript (members, slices, calls, operators, conversions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// What the compiler emits when the static type of a value is unknown ("object"). Everything is done by
	/// reflection on the runtime type: properties and fields (public or not, base types included), methods
	/// chosen by name and by how well the arguments fit (numbers are converted, int to float and so on),
	/// static members when the target is a Type, indexers, and operators with the usual number promotion.
	/// </summary>
	public static class RuntimeServices
	{
		private static readonly object[] sNoArgs = new object[0];

		/// <summary>
		/// Converts a value to a type: as is if it already is one; numbers (and enums) like a C# cast; through
		/// an op_Implicit or op_Explicit of either type; a sequence into a typed array or a UnityScript Array.
		/// Null stays null for reference and nullable types. Anything else is an InvalidCastException.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (toType == null) throw new ArgumentNullException(nameof(toType));
			if (TryCoerce(value, toType, out object result)) return result;
			throw new InvalidCastException("Cannot convert " + Members.Describe(value) + " to " + toType.FullName + ".");
		}

		internal static bool TryCoerce(object inValue, Type inType, out object outResult)
		{
			outResult = inValue;
			if (inType.IsByRef) inType = inType.GetElementType();
			if (inValue == null) return !inType.IsValueType || Nullable.GetUnderlyingType(inType) != null;
			Type from = inValue.GetType();
			if (inType.IsAssignableFrom(from)) return true;
			Type underlying = Nullable.GetUnderlyingType(inType);
			if (underlying != null) return TryCoerce(inValue, underlying, out outResult);
			if (Numbers.IsNumberType(inType) && Numbers.IsNumberType(from))
			{
				outResult = Numbers.Convert(inValue, inType);
				return true;
			}
			MethodInfo conversion = Members.FindConversion(from, inType);
			if (conversion != null)
			{
				outResult = Members.Call(conversion, null, new[] { inValue });
				return true;
			}
			if (inValue is IEnumerable items && !(inValue is string))
			{
				if (inType == typeof(UnityScript.Lang.Array))
				{
					outResult = new UnityScript.Lang.Array(items);
					return true;
				}
				if (inType.IsArray && inType.GetArrayRank() == 1)
				{
					Type element = inType.GetElementType();
					List<object> values = new List<object>();
					foreach (object item in items)
					{
						if (!TryCoerce(item, element, out object converted)) return false;
						values.Add(converted);
					}
					System.Array array = System.Array.CreateInstance(element, values.Count);
					for (int i = 0; i < values.Count; i++) array.SetValue(values[i], i);
					outResult = array;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The == of the scripts: numbers compare by value across types (1 == 1.0f), then a user-defined
		/// op_Equality of either side is used (so a destroyed engine object equals null), then Equals.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (Numbers.IsNumber(lhs) && Numbers.IsNumber(rhs)) return (bool)Numbers.Binary("op_Equality", lhs, rhs);
			if (TryUserOperator("op_Equality", lhs, rhs, out object result)) return ToBool(result);
			if (lhs == null || rhs == null) return false;
			return lhs.Equals(rhs);
		}

		/// <summary>
		/// A binary operator by its method name ("op_Addition", "op_Subtraction", "op_Multiply", "op_Division",
		/// "op_Modulus", "op_LessThan", "op_LessThanOrEqual", "op_GreaterThan", "op_GreaterThanOrEqual",
		/// "op_Equality", "op_Inequality", "op_BitwiseAnd", "op_BitwiseOr", "op_ExclusiveOr", "op_LeftShift",
		/// "op_RightShift"). Addition with a string on either side joins the texts. Two numbers are promoted
		/// as in C# (int + float gives float, int / int stays int). Otherwise the operator method that either
		/// operand's type defines is called (Vector3 + Vector3, Vector3 * 2).
		/// </summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Equality") return EqualityOperator(lhs, rhs);
			if (operatorName == "op_Inequality") return !EqualityOperator(lhs, rhs);
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
			if (Numbers.IsNumber(lhs) && Numbers.IsNumber(rhs))
			{
				object number = Numbers.Binary(operatorName, lhs, rhs);
				if (number != null) return number;
			}
			if (lhs is bool a && rhs is bool b)
			{
				if (operatorName == "op_BitwiseAnd") return a & b;
				if (operatorName == "op_BitwiseOr") return a | b;
				if (operatorName == "op_ExclusiveOr") return a ^ b;
			}
			if (TryUserOperator(operatorName, lhs, rhs, out object result)) return result;
			throw new InvalidOperationException("Operator " + operatorName + " is not defined for " + Members.Describe(lhs) + " and " + Members.Describe(rhs) + ".");
		}

		private static bool TryUserOperator(string inName, object inLhs, object inRhs, out object outResult)
		{
			outResult = null;
			List<MethodBase> candidates = new List<MethodBase>();
			if (inLhs != null) candidates.AddRange(Members.FindOperators(inLhs.GetType(), inName));
			if (inRhs != null && (inLhs == null || inRhs.GetType() != inLhs.GetType()))
				foreach (MethodInfo m in Members.FindOperators(inRhs.GetType(), inName))
					if (!candidates.Contains(m)) candidates.Add(m);
			if (candidates.Count == 0) return false;
			MethodBase chosen = Members.Choose(candidates, new[] { inLhs, inRhs }, out object[] args);
			if (chosen == null) return false;
			outResult = Members.Call(chosen, null, args);
			return true;
		}

		/// <summary>
		/// Reads a property or field by name (public or not, base types included); a static one when the
		/// target is a Type. Falls back to a get_name extension of UnityScript.Lang.Extensions (array.length).
		/// </summary>
		public static object GetProperty(object target, string name)
		{
			if (target == null) throw new NullReferenceException("Cannot read '" + name + "' of null.");
			MemberInfo member;
			if (target is Type type && (member = Members.FindValueMember(type, name, true, false)) != null) return Members.GetValue(member, null);
			member = Members.FindValueMember(target.GetType(), name, false, false);
			if (member != null) return Members.GetValue(member, target);
			MethodBase extension = Members.Choose(Members.FindMethods(typeof(UnityScript.Lang.Extensions), "get_" + name, true), new[] { target }, out object[] args);
			if (extension != null) return Members.Call(extension, null, args);
			throw new MissingMemberException("'" + target.GetType().FullName + "' has no property or field '" + name + "'.");
		}

		/// <summary>
		/// Writes a property or field by name (public or not, base types included; a static one when the
		/// target is a Type), converting the value to the member's type. A boxed struct target is changed in
		/// its box. Returns the value written.
		/// </summary>
		public static object SetProperty(object target, string name, object value)
		{
			if (target == null) throw new NullReferenceException("Cannot set '" + name + "' of null.");
			MemberInfo member;
			if (target is Type type && (member = Members.FindValueMember(type, name, true, true)) != null) return Members.SetValue(member, null, value);
			member = Members.FindValueMember(target.GetType(), name, false, true);
			if (member != null) return Members.SetValue(member, target, value);
			throw new MissingMemberException("'" + target.GetType().FullName + "' has no writable property or field '" + name + "'.");
		}

		/// <summary>
		/// target[args] when name is "" (or "Item"), else target.name[args]: an indexed property of that name,
		/// or the member's value indexed. Arrays (negative indices count from the end), lists, the type's
		/// indexer and dictionaries can be indexed.
		/// </summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			args = args ?? sNoArgs;
			if (target == null) throw new NullReferenceException("Cannot index '" + name + "' of null.");
			if (string.IsNullOrEmpty(name)) return GetIndex(target, args);
			PropertyInfo[] named = Members.FindIndexers(target.GetType(), name);
			if (named.Length != 0)
			{
				MethodBase getter = ChooseAccessor(named, false, args, out object[] callArgs);
				if (getter == null) throw new MissingMemberException("'" + target.GetType().FullName + "." + name + "' cannot be indexed with " + Members.Describe(args) + ".");
				return Members.Call(getter, target, callArgs);
			}
			if (name == "Item") return GetIndex(target, args);
			return GetIndex(GetProperty(target, name), args);
		}

		/// <summary>
		/// target[index] = value when name is "" (or "Item"), else target.name[index] = value; the value is the
		/// last of args. A struct held by the member is written back after the change. Returns the value.
		/// </summary>
		public static object SetSlice(object target, string name, object[] args)
		{
			if (args == null || args.Length == 0) throw new ArgumentException("SetSlice needs the value as the last argument.", nameof(args));
			if (target == null) throw new NullReferenceException("Cannot index '" + name + "' of null.");
			object value = args[args.Length - 1];
			object[] index = new object[args.Length - 1];
			System.Array.Copy(args, index, index.Length);
			if (string.IsNullOrEmpty(name))
			{
				SetIndex(target, index, value);
				return value;
			}
			PropertyInfo[] named = Members.FindIndexers(target.GetType(), name);
			if (named.Length != 0)
			{
				MethodBase setter = ChooseAccessor(named, true, args, out object[] callArgs);
				if (setter == null) throw new MissingMemberException("'" + target.GetType().FullName + "." + name + "' cannot be set with " + Members.Describe(args) + ".");
				Members.Call(setter, target, callArgs);
				return value;
			}
			if (name == "Item")
			{
				SetIndex(target, index, value);
				return value;
			}
			object container = GetProperty(target, name);
			SetIndex(container, index, value);
			if (container.GetType().IsValueType) SetProperty(target, name, container);
			return value;
		}

		private static MethodBase ChooseAccessor(PropertyInfo[] inIndexers, bool inSetter, object[] inArgs, out object[] outCallArgs)
		{
			List<MethodBase> accessors = new List<MethodBase>();
			foreach (PropertyInfo p in inIndexers)
			{
				MethodInfo accessor = inSetter ? p.GetSetMethod(true) : p.GetGetMethod(true);
				if (accessor != null) accessors.Add(accessor);
			}
			return Members.Choose(accessors, inArgs, out outCallArgs);
		}

		private static object GetIndex(object inContainer, object[] inIndex)
		{
			if (inContainer == null) throw new NullReferenceException("Cannot index null.");
			if (inContainer is System.Array array) return array.GetValue(ArrayIndices(array, inIndex));
			if (inContainer is IList list && inIndex.Length == 1 && Numbers.IsNumber(inIndex[0])) return list[ListIndex(list.Count, inIndex[0])];
			MethodBase getter = ChooseAccessor(Members.FindIndexers(inContainer.GetType(), null), false, inIndex, out object[] callArgs);
			if (getter != null) return Members.Call(getter, inContainer, callArgs);
			if (inContainer is IDictionary dictionary && inIndex.Length == 1) return dictionary[inIndex[0]];
			throw new MissingMemberException("'" + inContainer.GetType().FullName + "' cannot be indexed with " + Members.Describe(inIndex) + ".");
		}

		private static void SetIndex(object inContainer, object[] inIndex, object inValue)
		{
			if (inContainer == null) throw new NullReferenceException("Cannot index null.");
			if (inContainer is System.Array array)
			{
				array.SetValue(Coerce(inValue, array.GetType().GetElementType()), ArrayIndices(array, inIndex));
				return;
			}
			if (inContainer is IList list && inIndex.Length == 1 && Numbers.IsNumber(inIndex[0]))
			{
				list[ListIndex(list.Count, inIndex[0])] = Coerce(inValue, ListElementType(inContainer.GetType()));
				return;
			}
			object[] args = new object[inIndex.Length + 1];
			inIndex.CopyTo(args, 0);
			args[inIndex.Length] = inValue;
			MethodBase setter = ChooseAccessor(Members.FindIndexers(inContainer.GetType(), null), true, args, out object[] callArgs);
			if (setter != null)
			{
				Members.Call(setter, inContainer, callArgs);
				return;
			}
			if (inContainer is IDictionary dictionary && inIndex.Length == 1)
			{
				dictionary[inIndex[0]] = inValue;
				return;
			}
			throw new MissingMemberException("'" + inContainer.GetType().FullName + "' cannot be indexed with " + Members.Describe(inIndex) + ".");
		}

		private static int[] ArrayIndices(System.Array inArray, object[] inIndex)
		{
			if (inIndex.Length != inArray.Rank) throw new ArgumentException("An array of rank " + inArray.Rank + " was indexed with " + inIndex.Length + " indices.");
			int[] indices = new int[inIndex.Length];
			for (int i = 0; i < inIndex.Length; i++)
			{
				int value = UnboxInt32(inIndex[i]);
				indices[i] = value < 0 ? value + inArray.GetLength(i) : value;
			}
			return indices;
		}

		private static int ListIndex(int inCount, object inIndex)
		{
			int value = UnboxInt32(inIndex);
			return value < 0 ? value + inCount : value;
		}

		private static Type ListElementType(Type inListType)
		{
			foreach (Type i in inListType.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)) return i.GetGenericArguments()[0];
			return typeof(object);
		}

		/// <summary>
		/// Calls a method by name: the overload whose parameters fit the arguments best, numbers converted
		/// (an int passed where a float is expected), defaults and params arrays filled in. A static method
		/// when the target is a Type. A field or property holding a delegate is called too. An exception
		/// thrown inside the method comes out as itself.
		/// </summary>
		public static object Invoke(object target, string name, object[] args)
		{
			return InvokeMethod(target, name, args, out _);
		}

		internal static object InvokeMethod(object inTarget, string inName, object[] inArgs, out MethodInfo outMethod)
		{
			inArgs = inArgs ?? sNoArgs;
			outMethod = null;
			if (inTarget == null) throw new NullReferenceException("Cannot call '" + inName + "' on null.");
			MethodBase chosen = null;
			object[] callArgs = null;
			Type type = inTarget as Type;
			if (type != null) chosen = Members.Choose(Members.FindMethods(type, inName, true), inArgs, out callArgs);
			if (chosen == null) chosen = Members.Choose(Members.FindMethods(inTarget.GetType(), inName, false), inArgs, out callArgs);
			if (chosen != null)
			{
				outMethod = chosen as MethodInfo;
				return Members.Call(chosen, inTarget, callArgs);
			}
			MemberInfo member = type != null ? Members.FindValueMember(type, inName, true, false) : null;
			object owner = member != null ? null : inTarget;
			member = member ?? Members.FindValueMember(inTarget.GetType(), inName, false, false);
			if (member != null && Members.GetValue(member, owner) is Delegate callable)
			{
				MethodInfo invoke = callable.GetType().GetMethod("Invoke");
				if (Members.Choose(new MethodBase[] { invoke }, inArgs, out callArgs) != null)
				{
					outMethod = invoke;
					return Members.Call(invoke, callable, callArgs);
				}
			}
			string owningType = type != null ? type.FullName : inTarget.GetType().FullName;
			throw new MissingMethodException("'" + owningType + "' has no method '" + inName + "' that accepts " + Members.Describe(inArgs) + ".");
		}

		/// <summary>The index to use for array[index]: a negative index counts from the end (-1 is the last element).</summary>
		public static int NormalizeArrayIndex(System.Array target, int index)
		{
			return index < 0 ? index + target.Length : index;
		}

		/// <summary>
		/// The truth of a value in a condition: null is false, a bool is itself, a number is true unless 0,
		/// a string unless empty; an object with an implicit conversion to bool (an engine object) uses it;
		/// any other object is true.
		/// </summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length != 0;
			if (Numbers.IsNumber(value)) return !(bool)Numbers.Binary("op_Equality", value, 0);
			MethodInfo conversion = Members.FindConversion(value.GetType(), typeof(bool));
			if (conversion != null) return (bool)Members.Call(conversion, null, new[] { value });
			return true;
		}

		/// <summary>A boxed bool (or a number, true unless 0) as a bool.</summary>
		public static bool UnboxBoolean(object value)
		{
			if (value is bool b) return b;
			if (value == null) throw new NullReferenceException("Cannot unbox null as bool.");
			if (Numbers.IsNumber(value)) return !(bool)Numbers.Binary("op_Equality", value, 0);
			return (bool)Coerce(value, typeof(bool));
		}

		/// <summary>A boxed number (or enum) as an int, converted like a C# cast.</summary>
		public static int UnboxInt32(object value)
		{
			if (value is int i) return i;
			if (value == null) throw new NullReferenceException("Cannot unbox null as int.");
			return (int)Coerce(value, typeof(int));
		}

		/// <summary>A boxed number as a float, converted like a C# cast.</summary>
		public static float UnboxSingle(object value)
		{
			if (value is float f) return f;
			if (value == null) throw new NullReferenceException("Cannot unbox null as float.");
			return (float)Coerce(value, typeof(float));
		}

		/// <summary>A string joined with any value's text (null adds nothing).</summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}
