using UnityEngine;
using Engine.Utility;

public static class WWWExtension 
{
	/// <summary>
	/// WWWEx get json by calling www.text.
	/// Maybe can use after downloading text or jpg.
	/// </summary>
	/// <returns>The json.</returns>
	/// <param name="www">Www.</param>
	public static Json ExGetJson(this WWW www)
	{        
		// Reading text on a download that has not finished or that failed can throw or return
		// empty, so call this after it completes.
		var jsonStr = www.text;

		// Empty text and the literal "null" both return null, not parse.
		if (!jsonStr.ExIsNullOrEmpty())
			return Json.Parse(jsonStr);
		else
			return null;
	}


	/// <summary>
	/// WWWEx get json by calling www.bytes.
	/// Maybe can use after downloading pc lua json.
	/// </summary>
	/// <returns>The text or get bytes.</returns>
	/// <param name="www">Www.</param>
	public static Json ExGetDecryptedJson(this WWW www)
	{        
		var jsonBytes = www.bytes;

		// An empty byte array returns null without decrypting.
		if (!jsonBytes.ExIsNullOrEmpty())
		{
			// Decryption and parse errors are not caught here.
			var jsonStr = Cyrevio.Utils.EncryptionUtils.DecryptText(jsonBytes);
			return Json.Parse(jsonStr);
		}

		return null;
	}
	public static string  ExGetDecryptedText(this WWW www)
	{
		var jsonBytes = www.bytes;
		
		if (!jsonBytes.ExIsNullOrEmpty())
		{
			var jsonStr = Cyrevio.Utils.EncryptionUtils.DecryptText(jsonBytes);
			return jsonStr;
		}
		
		// Null means no bytes, not an empty decrypted string.
		return null;
	}
}
