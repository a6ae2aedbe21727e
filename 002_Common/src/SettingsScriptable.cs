/*
 * Asset holding encrypted settings bytes; every read of DecryptedJson decrypts and parses them
 * anew.
 */
using Cyrevio.Utils;
using UnityEngine;
using Engine.Utility;

public class SettingsScriptable : ScriptableObject
{
	[HideInInspector]
	public byte[] bytes;

	public Json DecryptedJson
	{
		get
		{
			string data = EncryptionUtils.DecryptText(bytes);
			return Json.Parse(data);

		}
	}
}
