/*
 * Null-tolerant array helpers for a random pick, joining, clearing, a null-or-empty check and
 * per-element iteration. A null or empty array gives a default, empty or false result, or no
 * action.
 */
using System;
using System.Linq;

public static class ArrayExtension
{
	/// <summary>
	/// array.GetRandom1
	/// </summary>
	public static T ExGetRandom1<T>(this T[] array)
	{
		if (array == null || array.Length == 0)
			return default(T);

		// Unity's integer Range excludes the maximum, so index lies between 0 and Length-1.
		int index = UnityEngine.Random.Range(0, array.Length);
		return array[index];
	}

	/// <summary>
	/// array.Join(",")
	/// </summary>
	public static string ExJoin<T>(this T[] array, string separator)
	{
		if (array == null || array.Length == 0)
			return string.Empty;
		if (separator == null)
			separator = string.Empty;

		int len = array.Length;
		string[] strs = new string[len];
		for (int i = 0; i < len; ++i)
		{
			// Null elements print as the text null, e.g. {1, null} joined with "," gives "1,null".
			strs[i] = array[i] == null ? "null" : array[i].ToString();
		}
		return string.Join(separator, strs);
	}

	public static void ExResetValue<T>(this T[] array)
	{
		if (array == null || array.Length == 0)
			return;

		for (int i = 0; i < array.Length; i++)
		{
			array[i] = default(T);
		}
	}

    public static bool ExIsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

	public static void ForEach<T>(this T[] array, Action<T> callback)
	{
		if (ExIsNullOrEmpty(array))
			return;

		for (int i = 0; i < array.Length; i++)
		{
			callback(array[i]);
		}
	}

	public static bool TrueForAll<T>(this T[] array, Func<T, bool> callback)
	{
		// Unlike LINQ's All, a null or empty array yields false here.
		if (ExIsNullOrEmpty(array))
			return false;

		bool result = true;
		for (int i = 0; i < array.Length; i++)
		{
			// Stops at the first element whose callback returns false; later callbacks do not run.
			result = result && callback(array[i]);
			if (result == false)
				return false;
		}

		return true;
	}
}
