// Plain stand-in for the UnityScript runtime (Boo.Lang.Runtime), not the real one:
// only the helpers the game's decompiled scripts call, doing the real work.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's "+" when either side is a string: concatenation of the values as text.
		public static string op_Addition(string left, string right) { return left + right; }
		public static string op_Addition(string left, object right) { return left + right; }

		// "==" on two arrays: the same length and equal elements in order.
		public static bool op_Equality(System.Array left, System.Array right)
		{
			if (left == null || right == null) return left == right;
			if (left.Length != right.Length) return false;
			for (int i = 0; i < left.Length; i++)
				if (!EqualityOperator(left.GetValue(i), right.GetValue(i))) return false;
			return true;
		}

		// "+" on two arrays: a new array of the given element type holding both in order.
		public static System.Array AddArrays(Type elementType, System.Array left, System.Array right)
		{
			System.Array result = System.Array.CreateInstance(elementType, left.Length + right.Length);
			System.Array.Copy(left, 0, result, 0, left.Length);
			System.Array.Copy(right, 0, result, left.Length, right.Length);
			return result;
		}

		// Dynamic "==": numbers compare by value whatever their boxed type, the rest by Equals.
		public static bool EqualityOperator(object left, object right)
		{
			if (left == null || right == null) return left == null && right == null;
			if (IsNumber(left) && IsNumber(right))
				return Convert.ToDouble(left) == Convert.ToDouble(right);
			return left.Equals(right);
		}

		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }

		static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}
	}
}
