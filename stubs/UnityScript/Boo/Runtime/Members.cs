// Plain stand-in for the script runtime: finding members by name and choosing an overload for the dynamic calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// Reflection lookups for the dynamic calls: properties and fields, methods and indexers by name,
	/// public or not, walking base types from the most derived one. Lookups are cached per type.
	/// </summary>
	internal static class Members
	{
		private const BindingFlags kDeclared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic;

		private static readonly ConcurrentDictionary<(Type, string, bool, bool), MemberInfo> sValueMembers = new ConcurrentDictionary<(Type, string, bool, bool), MemberInfo>();
		private static readonly ConcurrentDictionary<(Type, string, bool), MethodInfo[]> sMethods = new ConcurrentDictionary<(Type, string, bool), MethodInfo[]>();
		private static readonly ConcurrentDictionary<(Type, string), PropertyInfo[]> sIndexers = new ConcurrentDictionary<(Type, string), PropertyInfo[]>();
		private static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> sOperators = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

		/// <summary>
		/// The property (without index parameters) or field of that name, static or instance, searched from
		/// the type itself towards object. For writing, a property must have a setter and a field must not
		/// be a constant. Null if there is none.
		/// </summary>
		internal static MemberInfo FindValueMember(Type inType, string inName, bool inStatic, bool inForWrite)
		{
			return sValueMembers.GetOrAdd((inType, inName, inStatic, inForWrite), k => SearchValueMember(k.Item1, k.Item2, k.Item3, k.Item4));
		}

		private static MemberInfo SearchValueMember(Type inType, string inName, bool inStatic, bool inForWrite)
		{
			BindingFlags flags = kDeclared | (inStatic ? BindingFlags.Static : BindingFlags.Instance);
			for (Type t = inType; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo p in t.GetProperties(flags))
				{
					if (p.Name != inName || p.GetIndexParameters().Length != 0) continue;
					MethodInfo accessor = inForWrite ? p.GetSetMethod(true) : p.GetGetMethod(true);
					if (accessor != null) return p;
				}
				FieldInfo f = t.GetField(inName, flags);
				if (f != null && !(inForWrite && f.IsLiteral)) return f;
			}
			return null;
		}

		/// <summary>Reads a property or field found by FindValueMember.</summary>
		internal static object GetValue(MemberInfo inMember, object inTarget)
		{
			if (inMember is FieldInfo f) return f.GetValue(inTarget);
			try { return ((PropertyInfo)inMember).GetValue(inTarget); }
			catch (TargetInvocationException e) { throw Unwrap(e); }
		}

		/// <summary>Writes a property or field found by FindValueMember, converting the value to its type first.</summary>
		internal static object SetValue(MemberInfo inMember, object inTarget, object inValue)
		{
			if (inMember is FieldInfo f)
			{
				object v = RuntimeServices.Coerce(inValue, f.FieldType);
				f.SetValue(inTarget, v);
				return v;
			}
			PropertyInfo p = (PropertyInfo)inMember;
			object value = RuntimeServices.Coerce(inValue, p.PropertyType);
			try { p.SetValue(inTarget, value); }
			catch (TargetInvocationException e) { throw Unwrap(e); }
			return value;
		}

		/// <summary>
		/// The methods of that name, static or instance, most derived first. A signature already seen in a
		/// derived type (an override or a hiding method) is not listed again. Open generic methods are left out.
		/// </summary>
		internal static MethodInfo[] FindMethods(Type inType, string inName, bool inStatic)
		{
			return sMethods.GetOrAdd((inType, inName, inStatic), k =>
			{
				BindingFlags flags = kDeclared | (k.Item3 ? BindingFlags.Static : BindingFlags.Instance);
				List<MethodInfo> found = new List<MethodInfo>();
				HashSet<string> signatures = new HashSet<string>();
				for (Type t = k.Item1; t != null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(flags))
					{
						if (m.Name != k.Item2 || m.ContainsGenericParameters) continue;
						if (signatures.Add(Signature(m))) found.Add(m);
					}
				}
				return found.ToArray();
			});
		}

		/// <summary>
		/// The indexed properties of that name (null for the type's default indexer, named by its
		/// DefaultMemberAttribute, else "Item"), most derived first.
		/// </summary>
		internal static PropertyInfo[] FindIndexers(Type inType, string inName)
		{
			return sIndexers.GetOrAdd((inType, inName), k =>
			{
				string name = k.Item2 ?? DefaultMemberName(k.Item1);
				List<PropertyInfo> found = new List<PropertyInfo>();
				HashSet<string> signatures = new HashSet<string>();
				for (Type t = k.Item1; t != null; t = t.BaseType)
				{
					foreach (PropertyInfo p in t.GetProperties(kDeclared | BindingFlags.Instance))
					{
						ParameterInfo[] ps = p.GetIndexParameters();
						if (p.Name != name || ps.Length == 0) continue;
						if (signatures.Add(Signature(ps))) found.Add(p);
					}
				}
				return found.ToArray();
			});
		}

		private static string DefaultMemberName(Type inType)
		{
			DefaultMemberAttribute attribute = inType.GetCustomAttribute<DefaultMemberAttribute>(true);
			return attribute != null ? attribute.MemberName : "Item";
		}

		/// <summary>The user-defined operator methods of that name (op_Addition …) declared on the type or its bases.</summary>
		internal static MethodInfo[] FindOperators(Type inType, string inName)
		{
			return sOperators.GetOrAdd((inType, inName), k =>
			{
				List<MethodInfo> found = new List<MethodInfo>();
				foreach (MethodInfo m in k.Item1.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					if (m.Name == k.Item2 && m.IsSpecialName) found.Add(m);
				return found.ToArray();
			});
		}

		private static string Signature(MethodInfo inMethod) { return Signature(inMethod.GetParameters()); }

		private static string Signature(ParameterInfo[] inParameters)
		{
			string[] names = new string[inParameters.Length];
			for (int i = 0; i < inParameters.Length; i++) names[i] = inParameters[i].ParameterType.FullName ?? inParameters[i].ParameterType.Name;
			return string.Join(",", names);
		}

		/// <summary>
		/// Chooses the overload that fits the arguments best and returns it with the argument list it must
		/// be called with (converted values, defaults filled in, a params array packed). Exact types beat
		/// base types, which beat widening number conversions, which beat narrowing ones and user-defined
		/// conversions. Among equal fits the first candidate (the most derived one) wins. Null if none fits.
		/// </summary>
		internal static MethodBase Choose(IEnumerable<MethodBase> inCandidates, object[] inArgs, out object[] outCallArgs)
		{
			MethodBase best = null;
			bool bestExpanded = false;
			int bestScore = int.MinValue;
			foreach (MethodBase m in inCandidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (TryScore(ps, inArgs, false, out int score) && score > bestScore)
				{
					best = m; bestScore = score; bestExpanded = false;
				}
				if (IsParams(ps) && TryScore(ps, inArgs, true, out score) && score > bestScore)
				{
					best = m; bestScore = score; bestExpanded = true;
				}
			}
			outCallArgs = best != null ? Bind(best.GetParameters(), inArgs, bestExpanded) : null;
			return best;
		}

		private static bool IsParams(ParameterInfo[] inParameters)
		{
			return inParameters.Length > 0 && inParameters[inParameters.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
		}

		private static bool TryScore(ParameterInfo[] inParameters, object[] inArgs, bool inExpanded, out int outScore)
		{
			outScore = 0;
			int fixedCount = inExpanded ? inParameters.Length - 1 : inParameters.Length;
			if (!inExpanded && inArgs.Length > fixedCount) return false;
			if (inExpanded && inArgs.Length < fixedCount) return false;
			for (int i = 0; i < inArgs.Length; i++)
			{
				Type p = i < fixedCount ? inParameters[i].ParameterType : inParameters[fixedCount].ParameterType.GetElementType();
				int s = ArgumentScore(inArgs[i], p);
				if (s < 0) return false;
				outScore += s * 4;
			}
			for (int i = inArgs.Length; i < fixedCount; i++)
			{
				if (!inParameters[i].IsOptional && !(i == inParameters.Length - 1 && IsParams(inParameters))) return false;
				outScore -= 1;
			}
			if (inExpanded) outScore -= 2;
			return true;
		}

		/// <summary>How well a value fits a parameter type: 5 exact, 4 derived, 3 widening number, 2 object or null, 1 narrowing or user conversion, -1 not at all.</summary>
		internal static int ArgumentScore(object inArg, Type inParameter)
		{
			if (inParameter.IsByRef) inParameter = inParameter.GetElementType();
			if (inArg == null) return !inParameter.IsValueType || Nullable.GetUnderlyingType(inParameter) != null ? 2 : -1;
			Type argType = inArg.GetType();
			if (argType == inParameter) return 5;
			if (inParameter.IsAssignableFrom(argType)) return inParameter == typeof(object) ? 2 : 4;
			Type underlying = Nullable.GetUnderlyingType(inParameter);
			if (underlying != null) return ArgumentScore(inArg, underlying);
			TypeCode from = Numbers.CodeOf(argType);
			TypeCode to = Numbers.CodeOf(inParameter);
			if (from != TypeCode.Empty && to != TypeCode.Empty)
				return !argType.IsEnum && !inParameter.IsEnum && Numbers.IsWidening(from, to) ? 3 : 1;
			if (FindConversion(argType, inParameter) != null) return 1;
			if ((inParameter.IsArray || inParameter == typeof(UnityScript.Lang.Array)) && inArg is IEnumerable && !(inArg is string)) return 1;
			return -1;
		}

		private static object[] Bind(ParameterInfo[] inParameters, object[] inArgs, bool inExpanded)
		{
			int fixedCount = inExpanded ? inParameters.Length - 1 : inParameters.Length;
			object[] call = new object[inParameters.Length];
			for (int i = 0; i < fixedCount; i++)
			{
				ParameterInfo p = inParameters[i];
				Type type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
				if (i < inArgs.Length) call[i] = RuntimeServices.Coerce(inArgs[i], type);
				else if (p.HasDefaultValue) call[i] = p.DefaultValue != null ? RuntimeServices.Coerce(p.DefaultValue, type) : (type.IsValueType ? Activator.CreateInstance(type) : null);
				else if (i == inParameters.Length - 1 && IsParams(inParameters)) call[i] = System.Array.CreateInstance(type.GetElementType(), 0);
				else call[i] = Type.Missing;
			}
			if (inExpanded)
			{
				Type element = inParameters[fixedCount].ParameterType.GetElementType();
				System.Array rest = System.Array.CreateInstance(element, Math.Max(0, inArgs.Length - fixedCount));
				for (int i = fixedCount; i < inArgs.Length; i++) rest.SetValue(RuntimeServices.Coerce(inArgs[i], element), i - fixedCount);
				call[fixedCount] = rest;
			}
			return call;
		}

		/// <summary>An op_Implicit or op_Explicit on either type that takes the one and gives the other, or null.</summary>
		internal static MethodInfo FindConversion(Type inFrom, Type inTo)
		{
			MethodInfo found = null;
			foreach (string name in new[] { "op_Implicit", "op_Explicit" })
			{
				foreach (Type owner in new[] { inTo, inFrom })
				{
					foreach (MethodInfo m in FindOperators(owner, name))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length != 1 || !ps[0].ParameterType.IsAssignableFrom(inFrom) || !inTo.IsAssignableFrom(m.ReturnType)) continue;
						if (m.ReturnType == inTo) return m;
						found ??= m;
					}
				}
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Calls a method or constructor, letting an exception thrown inside come out as itself.</summary>
		internal static object Call(MethodBase inMethod, object inTarget, object[] inArgs)
		{
			try { return inMethod.Invoke(inMethod.IsStatic ? null : inTarget, inArgs); }
			catch (TargetInvocationException e) { throw Unwrap(e); }
		}

		private static Exception Unwrap(TargetInvocationException inException)
		{
			if (inException.InnerException != null) ExceptionDispatchInfo.Capture(inException.InnerException).Throw();
			return inException;
		}

		/// <summary>A short description of a value for error messages.</summary>
		internal static string Describe(object inValue)
		{
			return inValue == null ? "null" : inValue.GetType().FullName;
		}

		/// <summary>The runtime types of the arguments, for error messages.</summary>
		internal static string Describe(object[] inArgs)
		{
			string[] names = new string[inArgs.Length];
			for (int i = 0; i < inArgs.Length; i++) names[i] = Describe(inArgs[i]);
			return "(" + string.Join(", ", names) + ")";
		}
	}
}
