/*
 * Saves BigInteger and ulong values to PlayerPrefs as hex strings under keys prefixed by type
 * name, and reads them back by parsing that hex.
 */
using UnityEngine;
using System.Numerics;
using System.Globalization;

public static class PlayerPrefExtend
{
	public static void SetBigInteger(string key, BigInteger value)
	{
		PlayerPrefs.SetString("BigInteger_"+key, value.ToString("x"));
	}
	
	public static BigInteger GetBigInteger(string key, BigInteger defaultValue)
	{
		// 255 is saved as "0ff"; the leading zero keeps the hex parse non-negative.
		return BigInteger.Parse(PlayerPrefs.GetString("BigInteger_"+key, defaultValue.ToString("x")), NumberStyles.HexNumber);
	}
	
	public static void SetULong(string key, ulong value)
	{
		PlayerPrefs.SetString("ulong_"+key, value.ToString("x"));
	}
	
	public static ulong GetULong(string key, ulong defaultValue)
	{
		return ulong.Parse(PlayerPrefs.GetString("ulong_"+key, defaultValue.ToString("x")), NumberStyles.HexNumber);
	}
}
