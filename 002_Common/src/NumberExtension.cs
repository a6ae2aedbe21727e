/*
 * Formats ints for display: currency in 萬 and 千 units, durations in several layouts, and numbers
 * with thousands separators.
 */
using UnityEngine;

public static class NumberExtension
{
	private static readonly int MONEY_1K = 1000;
	private static readonly int MONEY_10K = 10000;

	public static string ExFormatCurrency(this int currency)
	{
		if (currency < MONEY_10K)
			return currency.ToString();

		int w = currency / MONEY_10K;
		// Example: 123456 gives w 12 and k 3, so "12萬3千"; digits below the thousands are dropped.
		int k = (currency % MONEY_10K) / MONEY_1K;
		return w + "萬" + (k > 0 ? k + "千" : string.Empty);
	}

	public static string ExFormatTime(this int time)
	{
		int second = time % 60;
		int minute = (time / 60) % 60;
		// Example: 3725 seconds gives "1時2分5秒". Zero hours or minutes are left out, but seconds
		// always appear.
		int hour = time / 3600;
		return (hour > 0 ? hour + "時" : string.Empty)
			+ (minute > 0 ? minute + "分" : string.Empty)
			+ (second > 0 ? second : 0) + "秒";
	}

	public static string ExFormatTimeMMSS(this int time)
	{
		int second = time % 60;
		int minute = (time / 60) % 60;
		// Minutes are taken modulo 60, so hours are dropped: 3725 yields minute "02" and second
		// "05".
		return "{1}:{2}".ExCombineString(string.Format("{0:D2}", minute), string.Format("{0:D2}", second));
	}

	public static string ExFormatTimeHHMMSS(this int time)
	{
		int second = time % 60;
		int minute = (time / 60) % 60;
		int hour = time / 3600;
		return "{1}:{2}:{3}".ExCombineString(string.Format("{0:D2}", hour)
			, string.Format("{0:D2}", minute)
			, string.Format("{0:D2}", second));
	}

	/// <summary>
	/// 顯示千位分隔符
	/// </summary>
	public static string ExFormatNumberWithComma(this int number)
	{
		// Values below 1000 skip the format, because "0,0" would pad a single digit to two places,
		// e.g. 5 as "05".
		if (number < 1000)
			return number.ToString();

		return string.Format("{0:0,0}", number);
	}
}
