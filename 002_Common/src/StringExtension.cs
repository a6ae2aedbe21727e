using System.Text;
using System.Security.Cryptography;

public static class StringExtension 
{
	/// <summary>
	/// StringEx this instance is null or lengths == 0.
	/// </summary>
	/// <returns><c>true</c>, if this instance is null or length == 0, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool ExIsNullOrEmpty(this string str)
	{
		// The literal text "null" also counts as empty, unlike ExIfNullOrEmptyThen below.
		if (str == null || str.Length == 0 || str == "null")
			return true;
		else
			return false;
	}

	/// <summary>
	/// StringEx this instance is null or lengths == 0. if that then replace .
	/// </summary>
	/// <returns><c>true</c>, if this instance is null or lengths == 0, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	/// <param name="replace">Replace.</param>
	public static string ExIfNullOrEmptyThen(this string str, string replace)
	{
		// Only null or zero length triggers the replacement; the text "null" is returned as is.
		if (str == null || str.Length == 0)
			return replace;
		else
			return str;
	}

	/// <summary>
	/// StringEx this instance replace array of string.
	/// </summary>
	/// <param name="str">String.</param>
	/// <param name="replaces">Replaces.</param>
	public static string ExCombineString(this string str, params object[] replaces)
	{
		string result = str;

		//從1開始取
		for (int i = 0; i < replaces.Length; i++)
		{
			// Placeholders are 1-based: replaces[0] fills "{1}". Example: "{1}/{2}" with (3, 5)
			// gives "3/5". A null element throws on ToString.
			result = result.Replace("{" + (i+1) + "}", replaces[i].ToString());
		}

		return result;
	}

	/// <summary>
	/// StringEx remove extension name.
	/// </summary>
	/// <returns>The extension.</returns>
	/// <param name="path">Path.</param>
	public static string ExRemoveExtension(this string path)
	{
		// Only the last dot counts, so "a.b.txt" becomes "a.b"; a dot in a folder name is cut too
		// when the file has none.
		int idx = path.LastIndexOf('.');
		
		if (idx == -1)
			return path;
		
		return path.Substring(0, idx);
	}

	/// <summary>
	/// StringEx get YYYYMMDD.
	/// </summary>
	/// <returns>The date format.</returns>
	/// <param name="date">Date.</param>
	public static string ExGetYYYYMMDD(this string date)
	{
		// Needs at least 8 characters; anything past the eighth is ignored.
		if (string.IsNullOrEmpty(date) || date.Length < 8)
			return string.Empty;

		// Example: "20240131" gives "2024/01/31".
		var temp = new string[] { date.Substring(0, 4), date.Substring(4, 2), date.Substring(6, 2) };
		return temp.ExJoin("/");
	}

	/// <summary>
	/// 判斷是否包含特殊字符.
	/// </summary>
	/// <returns>	
	/// <c>true</c>, if include special symbol was issed, <c>false</c> otherwise.
	/// </returns>
	/// <param name="str">
	/// String.
	/// </param>
	public static bool ExIncludeSpecialSymbol(this string str)
	{
		// Any non-word character or underscore counts; an empty string has no match and returns
		// false.
		return System.Text.RegularExpressions.Regex.IsMatch(str, @"[\W_]+");
	}

	/// <summary>
	/// StringEx md5 sum.
	/// </summary>
	/// <returns>The md5 sum.</returns>
	/// <param name="strToEncrypt">String to encrypt.</param>
	public static string ExMd5Sum(this string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so 16 bytes give 32 characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		// The hash is already 32 characters, so this padding never adds anything.
		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// StingEx base64.
	/// </summary>
	/// <returns>The base64.</returns>
	/// <param name="strToEncrypt">String to encrypt.</param>
	public static string ExBase64(this string strToEncrypt)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strToEncrypt);

		return System.Convert.ToBase64String(bytes);
	}


}
