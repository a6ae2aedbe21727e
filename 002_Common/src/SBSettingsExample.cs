/*
 * Start runs as a coroutine and first waits for SettingsManager.LoadGameSettings, so the String
 * table is filled before it logs the id and message of four fixed rows.
 */
using UnityEngine;
using System.Collections;

using Common.Settings;
using Engine.Settings;

/// <summary>
/// 測試用設定範例
/// 須自行在場景建立一GameObject並掛上此腳本
/// </summary>
public class SBSettingsExample : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return SettingsManager.LoadGameSettings();

		DebugEx.Log(SBSettings.String[1].Id, SBSettings.String[1].Msg);
		DebugEx.Log(SBSettings.String[217].Id, SBSettings.String[217].Msg);
		DebugEx.Log(SBSettings.String[55310].Id, SBSettings.String[55310].Msg);
		DebugEx.Log(SBSettings.String[62308].Id, SBSettings.String[62308].Msg);

	}
}
