/*
 * Settings stage that hosts the tabbed sub-panels and keeps the persisted settings as static
 * properties over PlayerPrefs, which the other settings components read and write. Show adds the
 * stage with a tab index. ShowStage turns that tab on and subscribes to three AllBuildStatus
 * flags, which show or hide tab buttons 1 and 2 and the reward marker. OnClose removes those
 * listeners and then removes the stage.
 */
using static Common.Data.Datas;
using Common.Settings;
using Engine;
using Engine.Stage;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定 ; 物件接收 & 輸入功能
/// </summary>
public class SettingPanel : BaseStage
{
    [Comment("邀請碼獎勵提示")]
    public GameObject RewardFlag;

    /// <summary>
    /// Tab buttons are found by appending an index to this path; for example, index 2 gives
    /// "Content/ButtonGroup/CheckedButton2".
    /// </summary>
    private static string _tabButtonName = "Content/ButtonGroup/CheckedButton";

    public override void AwakeStage()
    {
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // param[0] must be an int tab index; Show supplies it, with 0 as the default.
        transform.ExBindComponent<Cyrevio.UI.TabButton>(_tabButtonName + (int)param[0]).IsOn = true;
        AllBuildStatus.ShowSettingRecieve.AddListener(this, x =>
        {
            transform.Find(_tabButtonName + "1").gameObject.SetActive(x);
        });
        AllBuildStatus.ShowSettingInvite.AddListener(this, x =>
        {
            transform.Find(_tabButtonName + "2").gameObject.SetActive(x);
        });
        AllBuildStatus.SettingsInviteReward.AddListener(this, x =>
        {
            RewardFlag.SetActive(x);
        });

        yield break;
    }

    /// <summary>
    /// 初始化，等級未達到快速戰鬥等級強迫關閉
    /// </summary>
    public static void Initialize()
    {
        // Below the level read from SBSettings.Const[4202], both quick-settlement flags are reset
        // to 0. The general tab then hides the toggle until AskQuickBattle is set again.
        if (UserData.Level < (int)SBSettings.Const[4202].Value)
        {
            PlayerPrefs.SetInt(PlayerPrefsName.QuickBattle, 0);
            PlayerPrefs.SetInt(PlayerPrefsName.AskQuickBattle, 0);
        }
    }

    public void SwitchTab(Cyrevio.UI.TabButton button)
    {
        if (button.gameObject.name.Equals("CheckedButton0"))
        {

        }
        else if (button.gameObject.name.Equals("CheckedButton1"))
        {
            
        }
        else if (button.gameObject.name.Equals("CheckedButton2"))
        {
        }
    }

    /// <summary>
    /// 關閉面板
    /// </summary>
    public void OnClose()
    {
        AllBuildStatus.ShowSettingRecieve.RemoveAllListeners(this);
        AllBuildStatus.ShowSettingInvite.RemoveAllListeners(this);
        AllBuildStatus.SettingsInviteReward.RemoveAllListeners(this);
        // The listeners are removed before the stage goes away, so the shared status flags no
        // longer call into this panel.
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.SettingPanel));
    }

    #region Static

    /// <summary>
    /// 開啟面板
    /// </summary>
    public static void Show(int type = 0)
    {
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.SettingPanel, new object[] { type }));
    }

    /// <summary>
    /// 快速結算是否開啟
    /// </summary>
    public static bool QuickBattle
    {
        get
        {
            // The value is stored as a 0/1 int, and Convert.ToBoolean treats any nonzero value as
            // true. Quick settlement and its ask flag default to off when nothing is saved, while
            // the four notification flags below default to on (1).
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.QuickBattle, (int)0));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.QuickBattle, value ? (int)1 : (int)0);
        }
    }

    /// <summary>
    /// 是否詢問過快速結算
    /// </summary>
    public static bool AskQuickBattle
    {
        get
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.AskQuickBattle, (int)0));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.AskQuickBattle, value ? (int)1 : (int)0);
        }
    }

    /// <summary>
    /// 是否開啟溫泉12點溫泉
    /// </summary>
    public static bool EnableHotSpring12RewardNotify
    {
        get
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.EnableHotSpring12RewardNotify, (int)1));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.EnableHotSpring12RewardNotify, value ? (int)1 : (int)0);
        }
    }

    /// <summary>
    /// 是否開啟18點溫泉通知
    /// </summary>
    public static bool EnableHotSpring18RewardNotify
    {
        get
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.EnableHotSpring18RewardNotify, (int)1));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.EnableHotSpring18RewardNotify, value ? (int)1 : (int)0);
        }
    }

    /// <summary>
    /// 是否開啟"能量全滿"通知
    /// </summary>
    public static bool EnableFullEnergyNotify
    {
        get
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.EnableFullEnergyNotify, (int)1));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.EnableFullEnergyNotify, value ? (int)1 : (int)0);
        }
    }

    /// <summary>
    /// 是否開媽季賽結束通知
    /// </summary>
    public static bool EnableSeasonEndNotify
    {
        get
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.EnableSeasonEndNotify, (int)1));
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.EnableSeasonEndNotify, value ? (int)1 : (int)0);
        }
    }

    #endregion
}
