/*
 * Rounds a float up to an int, e.g. 2.1f gives 3.
 */
using System;
public static class FloatExtension
{
	/// <summary>
	/// 無條件進位(天花板)
	/// </summary>
	public static int ExCeiling(this float f)
	{
		return Convert.ToInt32(Math.Ceiling(f));
	}
}
