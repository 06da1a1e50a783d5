// Plain stand-in for the script runtime: the numbers of the dynamic operators (C# promotion, cast-style conversion).
using System;
using System.Numerics;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// Numbers as the dynamic operators see them. Every primitive numeric type, char and enums (as their
	/// underlying type) count; bool does not. Binary operations promote both sides the way C# does
	/// (int + float is float, int / int stays int) and conversions truncate like a C# cast.
	/// </summary>
	internal static class Numbers
	{
		/// <summary>The numeric type code of a type (an enum gives its underlying type's), or Empty if it is not a number.</summary>
		internal static TypeCode CodeOf(Type inType)
		{
			if (inType == null) return TypeCode.Empty;
			if (inType.IsEnum) inType = Enum.GetUnderlyingType(inType);
			TypeCode code = Type.GetTypeCode(inType);
			switch (code)
			{
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return code;
				default:
					return TypeCode.Empty;
			}
		}

		/// <summary>Whether the value is a number (or char or enum).</summary>
		internal static bool IsNumber(object inValue) { return inValue != null && CodeOf(inValue.GetType()) != TypeCode.Empty; }

		/// <summary>Whether the type is a number type (or char or an enum).</summary>
		internal static bool IsNumberType(Type inType) { return CodeOf(inType) != TypeCode.Empty; }

		private static bool IsFloating(TypeCode inCode) { return inCode == TypeCode.Single || inCode == TypeCode.Double; }

		private static bool IsUnsigned(TypeCode inCode)
		{
			return inCode == TypeCode.Byte || inCode == TypeCode.UInt16 || inCode == TypeCode.UInt32 || inCode == TypeCode.UInt64 || inCode == TypeCode.Char;
		}

		/// <summary>Whether C# converts the one number type to the other implicitly (without loss of range).</summary>
		internal static bool IsWidening(TypeCode inFrom, TypeCode inTo)
		{
			if (inFrom == inTo) return true;
			switch (inFrom)
			{
				case TypeCode.SByte: return inTo == TypeCode.Int16 || inTo == TypeCode.Int32 || inTo == TypeCode.Int64 || IsFloating(inTo) || inTo == TypeCode.Decimal;
				case TypeCode.Byte: return inTo != TypeCode.SByte && inTo != TypeCode.Char;
				case TypeCode.Int16: return inTo == TypeCode.Int32 || inTo == TypeCode.Int64 || IsFloating(inTo) || inTo == TypeCode.Decimal;
				case TypeCode.UInt16:
				case TypeCode.Char: return inTo == TypeCode.Int32 || inTo == TypeCode.UInt32 || inTo == TypeCode.Int64 || inTo == TypeCode.UInt64 || IsFloating(inTo) || inTo == TypeCode.Decimal || (inFrom == TypeCode.Char && inTo == TypeCode.UInt16);
				case TypeCode.Int32: return inTo == TypeCode.Int64 || IsFloating(inTo) || inTo == TypeCode.Decimal;
				case TypeCode.UInt32: return inTo == TypeCode.Int64 || inTo == TypeCode.UInt64 || IsFloating(inTo) || inTo == TypeCode.Decimal;
				case TypeCode.Int64:
				case TypeCode.UInt64: return IsFloating(inTo) || inTo == TypeCode.Decimal;
				case TypeCode.Single: return inTo == TypeCode.Double;
				default: return false;
			}
		}

		/// <summary>Converts a number to a number type (or enum) the way a C# cast does: floats truncate, integers wrap.</summary>
		internal static object Convert(object inValue, Type inTarget)
		{
			TypeCode from = CodeOf(inValue.GetType());
			TypeCode to = CodeOf(inTarget);
			object result;
			if (IsFloating(from)) result = FromDouble(System.Convert.ToDouble(inValue), to);
			else if (from == TypeCode.Decimal) result = FromDecimal((decimal)inValue, to);
			else if (IsUnsigned(from)) result = FromUInt64(System.Convert.ToUInt64(inValue), to);
			else result = FromInt64(System.Convert.ToInt64(inValue), to);
			return inTarget.IsEnum ? Enum.ToObject(inTarget, result) : result;
		}

		private static object FromInt64(long inValue, TypeCode inTo)
		{
			unchecked
			{
				switch (inTo)
				{
					case TypeCode.Char: return (char)inValue;
					case TypeCode.SByte: return (sbyte)inValue;
					case TypeCode.Byte: return (byte)inValue;
					case TypeCode.Int16: return (short)inValue;
					case TypeCode.UInt16: return (ushort)inValue;
					case TypeCode.Int32: return (int)inValue;
					case TypeCode.UInt32: return (uint)inValue;
					case TypeCode.Int64: return inValue;
					case TypeCode.UInt64: return (ulong)inValue;
					case TypeCode.Single: return (float)inValue;
					case TypeCode.Double: return (double)inValue;
					case TypeCode.Decimal: return (decimal)inValue;
				}
			}
			throw new InvalidCastException("Not a number type: " + inTo);
		}

		private static object FromUInt64(ulong inValue, TypeCode inTo)
		{
			unchecked
			{
				switch (inTo)
				{
					case TypeCode.Char: return (char)inValue;
					case TypeCode.SByte: return (sbyte)inValue;
					case TypeCode.Byte: return (byte)inValue;
					case TypeCode.Int16: return (short)inValue;
					case TypeCode.UInt16: return (ushort)inValue;
					case TypeCode.Int32: return (int)inValue;
					case TypeCode.UInt32: return (uint)inValue;
					case TypeCode.Int64: return (long)inValue;
					case TypeCode.UInt64: return inValue;
					case TypeCode.Single: return (float)inValue;
					case TypeCode.Double: return (double)inValue;
					case TypeCode.Decimal: return (decimal)inValue;
				}
			}
			throw new InvalidCastException("Not a number type: " + inTo);
		}

		private static object FromDouble(double inValue, TypeCode inTo)
		{
			unchecked
			{
				switch (inTo)
				{
					case TypeCode.Char: return (char)inValue;
					case TypeCode.SByte: return (sbyte)inValue;
					case TypeCode.Byte: return (byte)inValue;
					case TypeCode.Int16: return (short)inValue;
					case TypeCode.UInt16: return (ushort)inValue;
					case TypeCode.Int32: return (int)inValue;
					case TypeCode.UInt32: return (uint)inValue;
					case TypeCode.Int64: return (long)inValue;
					case TypeCode.UInt64: return (ulong)inValue;
					case TypeCode.Single: return (float)inValue;
					case TypeCode.Double: return inValue;
					case TypeCode.Decimal: return (decimal)inValue;
				}
			}
			throw new InvalidCastException("Not a number type: " + inTo);
		}

		private static object FromDecimal(decimal inValue, TypeCode inTo)
		{
			switch (inTo)
			{
				case TypeCode.Char: return (char)inValue;
				case TypeCode.SByte: return (sbyte)inValue;
				case TypeCode.Byte: return (byte)inValue;
				case TypeCode.Int16: return (short)inValue;
				case TypeCode.UInt16: return (ushort)inValue;
				case TypeCode.Int32: return (int)inValue;
				case TypeCode.UInt32: return (uint)inValue;
				case TypeCode.Int64: return (long)inValue;
				case TypeCode.UInt64: return (ulong)inValue;
				case TypeCode.Single: return (float)inValue;
				case TypeCode.Double: return (double)inValue;
				case TypeCode.Decimal: return inValue;
			}
			throw new InvalidCastException("Not a number type: " + inTo);
		}

		/// <summary>The type both operands of a binary operation are brought to, as in C# (small types become int).</summary>
		private static TypeCode Promote(TypeCode inA, TypeCode inB)
		{
			if (inA == TypeCode.Decimal || inB == TypeCode.Decimal)
				return IsFloating(inA) || IsFloating(inB) ? TypeCode.Double : TypeCode.Decimal;
			if (inA == TypeCode.Double || inB == TypeCode.Double) return TypeCode.Double;
			if (inA == TypeCode.Single || inB == TypeCode.Single) return TypeCode.Single;
			if (inA == TypeCode.UInt64 || inB == TypeCode.UInt64)
				return IsSignedSmallOrInt(inA) || IsSignedSmallOrInt(inB) || inA == TypeCode.Int64 || inB == TypeCode.Int64 ? TypeCode.Int64 : TypeCode.UInt64;
			if (inA == TypeCode.Int64 || inB == TypeCode.Int64) return TypeCode.Int64;
			if (inA == TypeCode.UInt32 || inB == TypeCode.UInt32)
				return IsSignedSmallOrInt(inA) || IsSignedSmallOrInt(inB) ? TypeCode.Int64 : TypeCode.UInt32;
			return TypeCode.Int32;
		}

		private static bool IsSignedSmallOrInt(TypeCode inCode)
		{
			return inCode == TypeCode.SByte || inCode == TypeCode.Int16 || inCode == TypeCode.Int32;
		}

		private static Type TypeOf(TypeCode inCode)
		{
			switch (inCode)
			{
				case TypeCode.Int32: return typeof(int);
				case TypeCode.UInt32: return typeof(uint);
				case TypeCode.Int64: return typeof(long);
				case TypeCode.UInt64: return typeof(ulong);
				case TypeCode.Single: return typeof(float);
				case TypeCode.Double: return typeof(double);
				default: return typeof(decimal);
			}
		}

		/// <summary>
		/// Applies a binary operator ("op_Addition", "op_LessThan", "op_BitwiseAnd", "op_LeftShift" …) to two
		/// numbers after promotion. Returns null if the operator does not apply to these numbers.
		/// </summary>
		internal static object Binary(string inOperator, object inA, object inB)
		{
			TypeCode a = CodeOf(inA.GetType());
			TypeCode b = CodeOf(inB.GetType());
			if (inOperator == "op_LeftShift" || inOperator == "op_RightShift")
			{
				if (IsFloating(a) || a == TypeCode.Decimal || IsFloating(b) || b == TypeCode.Decimal) return null;
				TypeCode left = Promote(a, TypeCode.Int32);
				int count = (int)Convert(inB, typeof(int));
				switch (left)
				{
					case TypeCode.Int32: return Shift(inOperator, (int)Convert(inA, typeof(int)), count);
					case TypeCode.UInt32: return Shift(inOperator, (uint)Convert(inA, typeof(uint)), count);
					case TypeCode.Int64: return Shift(inOperator, (long)Convert(inA, typeof(long)), count);
					default: return Shift(inOperator, (ulong)Convert(inA, typeof(ulong)), count);
				}
			}
			TypeCode common = Promote(a, b);
			Type type = TypeOf(common);
			object x = Convert(inA, type);
			object y = Convert(inB, type);
			switch (common)
			{
				case TypeCode.Int32: return Integer(inOperator, (int)x, (int)y);
				case TypeCode.UInt32: return Integer(inOperator, (uint)x, (uint)y);
				case TypeCode.Int64: return Integer(inOperator, (long)x, (long)y);
				case TypeCode.UInt64: return Integer(inOperator, (ulong)x, (ulong)y);
				case TypeCode.Single: return Arithmetic(inOperator, (float)x, (float)y);
				case TypeCode.Double: return Arithmetic(inOperator, (double)x, (double)y);
				default: return Arithmetic(inOperator, (decimal)x, (decimal)y);
			}
		}

		private static object Shift<T>(string inOperator, T inValue, int inCount) where T : IBinaryInteger<T>
		{
			return inOperator == "op_LeftShift" ? inValue << inCount : inValue >> inCount;
		}

		private static object Integer<T>(string inOperator, T inX, T inY) where T : IBinaryInteger<T>
		{
			switch (inOperator)
			{
				case "op_BitwiseAnd": return inX & inY;
				case "op_BitwiseOr": return inX | inY;
				case "op_ExclusiveOr": return inX ^ inY;
				default: return Arithmetic(inOperator, inX, inY);
			}
		}

		private static object Arithmetic<T>(string inOperator, T inX, T inY) where T : INumber<T>
		{
			switch (inOperator)
			{
				case "op_Addition": return inX + inY;
				case "op_Subtraction": return inX - inY;
				case "op_Multiply": return inX * inY;
				case "op_Division": return inX / inY;
				case "op_Modulus": return inX % inY;
				case "op_LessThan": return inX < inY;
				case "op_LessThanOrEqual": return inX <= inY;
				case "op_GreaterThan": return inX > inY;
				case "op_GreaterThanOrEqual": return inX >= inY;
				case "op_Equality": return inX == inY;
				case "op_Inequality": return inX != inY;
				default: return null;
			}
		}
	}
}
