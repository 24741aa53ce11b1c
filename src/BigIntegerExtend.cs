/*
 * Formats a BigInteger as mantissa ×10の exponent 乗 text; 12345 with significant 3 gives
 * "1.23×10の4乗".
 */
using UnityEngine;
using System.Numerics;

public static class BigIntegerExtend
{
	public static string ToExponentNotationStringJP(this BigInteger bnum, int significant)
	{
		string num = bnum.ToString();
		string s = num.Substring(0, 1);
		string a = num.Substring(1, significant-1);
		string exp = (num.Length-1).ToString();
		return s + "."+a+"×10の"+exp+"乗";
	}
}
