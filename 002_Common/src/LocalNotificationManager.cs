/*
 * Schedules local notifications through AndroidNotificationManager when the app pauses and cancels
 * all of them when it resumes. Init subscribes once, after clearing anything still pending. On
 * pause, SetNotifications schedules stamina-full, season-end, two hot-spring reward and building
 * notifications. The first four each check a SettingPanel switch first. Numeric title and content
 * IDs are resolved through the SBSettings string table, and every delay is in whole seconds from
 * now.
 */
using Common.Settings;
using static Common.Data.Datas;
using UnityEngine;
using Engine.Utility;
using System;

public class LocalNotificationManager
{
    private static bool _hasInit = false;

    private static void SetNotifications()
    {
        SetFullEnergyNotify();
        SetSeasonEndNotify();
        SetHotSpring12RewardNotify();
        SetHotSpring18RewardNotify();
        SetNotificationsFromBuildingInfo();
    }

    /// <summary>
    /// 註冊全滿推播
    /// </summary>
    static void SetFullEnergyNotify()
    {
        if (!SettingPanel.EnableFullEnergyNotify)
        {
            return;
        }
        // Uses the longest of the three durations, so the notice fires only once all three are
        // full.
        int remainTime = Mathf.Max(UserData.StaminaTotalDuration, UserData.SealTotalDuration, UserData.FoodTotalDuration);
        if (remainTime > 0)
        {
            ScheduleLocalNotification(16850, 16900, remainTime);
        }
    }

    /// <summary>
    /// 註冊賽季結束
    /// </summary>
    static void SetSeasonEndNotify()
    {
        if (!SettingPanel.EnableSeasonEndNotify)
        {
            return;
        }
        float remainTime = AllBuildStatus.SeasonEndNotifyTime;
        if (remainTime > 0)
        {
            // Rounds a fractional delay up, so 12.2 s becomes 13.
            ScheduleLocalNotification(16851, 16901, Mathf.CeilToInt(remainTime));
        }
    }

    /// <summary>
    /// 註冊溫泉12點開啟
    /// </summary>
    static void SetHotSpring12RewardNotify()
    {
        if (!SettingPanel.EnableHotSpring12RewardNotify)
        {
            return;
        }
        // The reward hour comes from a Const row, truncated to int.
        SetHotSpringRewardNotify(16852, 16902, (int)SBSettings.Const[1001].Value);
    }

    /// <summary>
    /// 註冊溫泉18點開啟
    /// </summary>
    static void SetHotSpring18RewardNotify()
    {
        if (!SettingPanel.EnableHotSpring18RewardNotify)
        {
            return;
        }
        SetHotSpringRewardNotify(16853, 16903, (int)SBSettings.Const[1002].Value);
    }

    /// <summary>
    /// 註冊溫泉點開啟
    /// </summary>
    /// <param name="titleId"></param>
    /// <param name="contentId"></param>
    /// <param name="hour"></param>
    static void SetHotSpringRewardNotify(int titleId, int contentId, int hour)
    {
        DateTime now = DateTime.Now;
        DateTime notifyTime = now;
        // At 11:59 with hour 12 the target is today at 12:00. At 12:30, now.Hour is not below 12,
        // so the target is tomorrow at 12:00, 84,600 s away.
        if (now.Hour < hour)
        {
            notifyTime = new DateTime(now.Year, now.Month, now.Day, hour, 0, 0);
        }
        else
        {
            DateTime tomorrow = now.AddDays(1);
            notifyTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, hour, 0, 0);
        }

        // The int cast drops any fraction of a second.
        double remainTime = new TimeSpan(notifyTime.Ticks - now.Ticks).TotalSeconds;
        if (remainTime > 0)
        {
            ScheduleLocalNotification(titleId, contentId, (int)remainTime);
        }
    }

    /// <summary>
    /// 建築物的推播註冊
    /// </summary>
    static void SetNotificationsFromBuildingInfo()
    {
        if (AllBuildStatus.LocalNotificationInfos == null)
        {
            return;
        }
        Json infos = AllBuildStatus.LocalNotificationInfos;
        float now = Time.realtimeSinceStartup;
        for(int i = 0, cnt = infos.Count; i < cnt; ++i)
        {
            // Each entry is [fire time, title, content]. The fire time is compared with
            // Time.realtimeSinceStartup, so it must be on that clock, and entries already past are
            // skipped.
            float t = infos[i][0].FloatValue;
            float time = Mathf.CeilToInt(t - now);
            if (time > 0)
            {
                string title = infos[i][1].StringValue;
                string content = infos[i][2].StringValue;
                ScheduleLocalNotification(title, content, (int)time);
            }
        }
    }

    /// <summary>
    /// 註冊事件
    /// </summary>
    public static void Init()
    {
        // The flag keeps repeated calls from adding the pause and restore handlers twice.
        if(!_hasInit)
        {
            _hasInit = true;
            // Clears notifications still pending from before Init.
            CleanNotifications();
            ApplicationEx.OnAppPause += SetNotifications;
            ApplicationEx.OnAppRestore += CleanNotifications;
        }
    }

    /// <summary>
    /// 清除推播
    /// </summary>
    static void CleanNotifications()
    {
        DebugEx.Log("清除推播");
        AndroidNotificationManager.instance.CancelAllLocalNotifications();
    }

    /// <summary>
    /// Resolves both IDs to messages from the string table before scheduling.
    /// </summary>
    static void ScheduleLocalNotification(int titleId, int contentId, int seconds)
    {
        string title = SBSettings.String[titleId].Msg;
        string content = SBSettings.String[contentId].Msg;
        ScheduleLocalNotification(title, content, seconds);
    }

    static void ScheduleLocalNotification(string title, string content, int seconds)
    {
        DebugEx.Log("設定推播: [", title, ",", content, ",", seconds, "]");
        AndroidNotificationManager.instance.ScheduleLocalNotification(title, content, seconds);
    }
}
