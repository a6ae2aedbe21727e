/*
 * Keeps client-side copies of status data for several UpdateBuildStatusType ids and refreshes each
 * one on its own timer. Every send method builds an RID691Request, waits on NetManager.Send, and
 * passes the Result to processData only when Result is non-null and Status is 0. processData
 * starts one buildsInfoNotify coroutine for each id in the reply and records it in _map. Each
 * coroutine stores its data through updateData and dispatches element 0 through BuildsInfos. When
 * element 1 is non-zero, the coroutine waits that many seconds plus a random margin and requests
 * that id again. StopAllRequest stops every coroutine recorded in _map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Common.Event;
using Engine.Net;
using Engine.Utility;
using static Common.Data.Datas;
using Main;

public class AllBuildStatus
{
    private static ValueObserver<Json> _hotSpringInfo = new ValueObserver<Json>();

    private static ValueObserver<Json> _seasonInfo = new ValueObserver<Json>();
    /// <summary>
    /// Absolute deadline on the Time.realtimeSinceStartup clock, or 0 when no deadline is set; it
    /// is read and written only through SeasonEndNotifyTime.
    /// </summary>
    private static float _seasonEndNotifyTime;

    /// <summary>
    /// Starts as a two-element array of zeros, so MailInfo has a value before the first reply
    /// arrives.
    /// </summary>
    private static ValueObserver<Json> _MailInfo = new ValueObserver<Json>((Json)new int[] { 0, 0 });

    private static ValueObserver<Json> _PVPInfo = new ValueObserver<Json>();

    private static ValueObserver<bool> _atariCanFight = new ValueObserver<bool>(false);

    private static ValueObserver<Json> _RewardInfo = new ValueObserver<Json>();

    public static ValueObserver<bool> ReceiveReward = new ValueObserver<bool>(false);

    private static ValueObserver<bool> _showSettingInvite = new ValueObserver<bool>(false);
    private static ValueObserver<bool> _showSettingRecieve = new ValueObserver<bool>(false);
    private static ValueObserver<bool> _settingsInviteReward = new ValueObserver<bool>(false);

    private static ValueObserver<bool> _eliteFighting = new ValueObserver<bool>(false);

    private static ValueObserver<bool> _corpsIncome = new ValueObserver<bool>(false);
    private static ValueObserver<bool> _corpsMessage = new ValueObserver<bool>(false);

    private static Dictionary<UpdateBuildStatusType, float> _updateTimeMode = new Dictionary<UpdateBuildStatusType, float>();

    private static AllBuildStatusEvent _buildsEvent = new AllBuildStatusEvent();

    /// <summary>
    /// Holds at most one pending buildsInfoNotify enumerator per id; processData replaces an entry
    /// and StopAllRequest empties the map.
    /// </summary>
    private static Dictionary<UpdateBuildStatusType, IEnumerator> _map = new Dictionary<UpdateBuildStatusType, IEnumerator>();

    public static ValueObserver<Json> HotSpringInfo
    {
        get { return _hotSpringInfo; }
    }

    /// <summary>
    /// updateData sets this flag, and the other *Update flags, to true when data for the id
    /// arrives; nothing in this class sets them back to false.
    /// </summary>
    public static bool HotSpringUpdate {get; set;}

    public static int HotSpringCountTime {get; set;}

    public static bool HotSpringIsGet { get; set; }

    public static object HotSpringTarget { get; set; }

    public static ValueObserver<Json> SeasonInfo
    {
        get { return _seasonInfo; }
    }
    
    public static bool SeasonUpdate { get; set; }
    
    public static int SeasonTime { get; set; }
    
    public static int SeasonSignUpStatus { get; set; }

    /// <summary>
    /// Stores a countdown as a deadline and reads it back as the time remaining. Setting 60 at
    /// realtime 100 stores 160; reading at 130 returns 30, and reading at 170 returns 0. Setting 0
    /// or a negative value stores 0, so later reads return 0.
    /// </summary>
    public static float SeasonEndNotifyTime {
        get {
            var dt = _seasonEndNotifyTime - Time.realtimeSinceStartup;
            return dt < 0 ? 0 : dt;
        }
        set {
            _seasonEndNotifyTime = value > 0 ? Time.realtimeSinceStartup + value : 0;
        }
    }

    public static ValueObserver<Json> MailInfo
    {
        get { return _MailInfo; }
    }

    public static ValueObserver<Json> PVPInfo
    {
        get { return _PVPInfo; }
    }
    
    public static bool PVPUpdate { get; set; }
    
    public static int PVPTime {get; set;}

    public static ValueObserver<bool> AtariCanFight
    {
        get { return _atariCanFight; }
    }

   
    public static ValueObserver<Json> RewardInfo
    {
        get { return _RewardInfo; }
    }
    
    public static bool RewardUpdate { get; set; }
    
    public static int RewardTime {get; set;}

    public static ValueObserver<bool> ShowSettingInvite
    {
        get { return _showSettingInvite; }
    }

    public static ValueObserver<bool> ShowSettingRecieve
    {
        get { return _showSettingRecieve; }
    }

    public static ValueObserver<bool> SettingsInviteReward
    {
        get { return _settingsInviteReward; }
    }

    public static ValueObserver<bool> EliteFighting
    {
        get { return _eliteFighting; }
    }

    /// <summary>
    /// Assigned only by the LOCAL_NOTIFICATIONS case; element [0] of each entry has already been
    /// turned into an absolute Time.realtimeSinceStartup value.
    /// </summary>
    public static Json LocalNotificationInfos { get; private set; }

    public static ValueObserver<bool> CorpsIncome
    {
        get { return _corpsIncome; }
    }

    public static ValueObserver<bool> CorpsMessage
    {
        get { return _corpsMessage; }
    }

    public static AllBuildStatusEvent BuildsInfos
    {
        get { return _buildsEvent; }
    }

    /// <summary>
    /// Fire-and-forget: the caller cannot wait on this call, and the request built with no
    /// arguments carries no id list.
    /// </summary>
    public static void RequestAllBuildsInfos()
    {
        CoroutineEx.StartCoroutine(sendRequestAllBuilds());
    }

    private static IEnumerator sendRequestAllBuilds()
    {
        var req = new RID691Request();
        yield return NetManager.Send(req);

        // A null Result only logs; a non-zero Status is dropped silently, and no retry is
        // scheduled in either case.
        if (req.Result == null)
        {
            DebugEx.Log("rid691 is NULL");
            yield break;
        }

        if (req.Status == 0)
        {
            processData(req.Result);
        }
    }
    
    /// <summary>
    /// Yields on the started coroutine, so a caller that yields on this enumerator resumes only
    /// after the reply has been processed.
    /// </summary>
    public static IEnumerator RequestListsBuildsInfos(UpdateBuildStatusType [] lists)
    {
        yield return CoroutineEx.StartCoroutine(sendRequestListsBuilds(lists));
    }

    private static IEnumerator sendRequestListsBuilds(UpdateBuildStatusType[] lists)
    {
        var req = new RID691Request(lists);
        // This is the only send here that passes NetMaskData(NetMaskType.NONE, null) to
        // NetManager.Send.
        yield return NetManager.Send(req, new NetMaskData(NetMaskType.NONE, null));
        if (req.Result == null)
        {
            DebugEx.Log("rid691 is NULL");
            yield break;
        }

        if (req.Status == 0)
        {
            processData(req.Result);
        }
    }

    public static void RequestSingleRequest(UpdateBuildStatusType id)
    {
        CoroutineEx.StartCoroutine(sendSingleRequest(id));
    }

    private static IEnumerator sendSingleRequest(UpdateBuildStatusType id)
    {
        var req = new RID691Request(id);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.Log("rid691 is NULL");
            yield break;
        }

        if (req.Status == 0)
        {
            processData(req.Result);
        }
    }

    /// <summary>
    /// datas[1] sets the refresh delay and datas[0] is the payload that listeners receive. With
    /// datas[1] = 60, the coroutine waits 60 plus RandomEx.GetInt(3, 8) seconds, for example 65,
    /// and then requests this id alone.
    /// </summary>
    private static IEnumerator buildsInfoNotify(Json datas, UpdateBuildStatusType id)
    {
        var time = datas[1].FloatValue;

        // updateData gets the whole array, so its cases read the payload as data[0].
        updateData(datas, id);

        sendDispatchData(id, datas[0]);

        // A delay of 0 ends the coroutine after one update, and the id is not refreshed again
        // until a new reply includes it.
        if (time != 0)
        {
            time += RandomEx.GetInt(3, 8);
            yield return CoroutineEx.WaitForFixedSeconds(time);
            // The follow-up runs as its own coroutine outside _map; its reply re-enters
            // processData, which registers a fresh entry for the id.
            CoroutineEx.StartCoroutine(sendSingleRequest(id));
        }
    }


    /// <summary>
    /// A null reply does nothing. Keys and Values are read at the same index i, so the key at
    /// position i names the id of the value at position i.
    /// </summary>
    private static void processData(Json data)
    {
        if (data != null)
        {
            var len = data.Count;
            var keys = data.Keys;
            DebugEx.LogWarning("processData len=" + len);
            for (var i = 0; i < len; ++i)
            {
                var oneData = data.Values[i];
                // Each key must convert to a 16-bit number; for example, key "3" becomes enum
                // value 3.
                var id = (UpdateBuildStatusType)Convert.ToInt16(keys[i]);
                // Stopping and removing the old coroutine first keeps a single timer per id and
                // stops Add from throwing when an id repeats.
                if (_map.ContainsKey(id))
                {
                    CoroutineEx.StopCoroutine(_map[id]);
                    _map.Remove(id);
                }
                _map.Add(id, buildsInfoNotify(oneData, id));
                CoroutineEx.StartCoroutine(_map[id]);
            }
        }
    }

    private static void sendDispatchData(UpdateBuildStatusType id, Json datas)
    {
        _buildsEvent.DispatchCallback(id, datas);
    }

    /// <summary>
    /// Copies one id's reply into the matching static field; an id with no case, and
    /// SEASON_BROADCAST, is ignored here but is still dispatched by the caller.
    /// </summary>
    private static void updateData(Json data, UpdateBuildStatusType id)
    {
        switch (id)
        {
            case UpdateBuildStatusType.HOT_SPRING:
                HotSpringUpdate = true;
                _hotSpringInfo.Value = data;
                break;

            case UpdateBuildStatusType.SEASON_BROADCAST:
                break;

            case UpdateBuildStatusType.SEASON:
                SeasonUpdate = true;
                _seasonInfo.Value = data;
                // data[0][2] is read as seconds remaining; the SeasonEndNotifyTime setter turns it
                // into a deadline.
                SeasonEndNotifyTime = (float)data[0][2];
                break;

            case UpdateBuildStatusType.MAIL:
                _MailInfo.Value = data;
                break;

            case UpdateBuildStatusType.PVP:
                PVPUpdate = true;
                _PVPInfo.Value = data;
                break;

            case UpdateBuildStatusType.INTO_GAME_REWARD:
                RewardUpdate = true;
                _RewardInfo.Value = data;
                break;

            case UpdateBuildStatusType.UPDATE_PLAYER_STATUS:
                // Passes element 1, the delay, to PlayerData rather than the payload.
                PlayerData.DoCountTimeUpdatStatus((int)data[1]);
                break;
            case UpdateBuildStatusType.UPDATE_SETTING_TAB:
                // The payload is a JSON string that is parsed again; its elements 1 and 2 hold the
                // two flags.
                var json = Json.Parse((string)data[0]);
                ShowSettingInvite.Value = json[1].BoolValue;
                ShowSettingRecieve.Value = json[2].BoolValue;
                break;
            case UpdateBuildStatusType.UPDATE_INVITE_REWARD:
                SettingsInviteReward.Value = data[0].BoolValue;
                break;
            case UpdateBuildStatusType.ELITE:
                EliteFighting.Value = data[0].BoolValue;
                break;
            case UpdateBuildStatusType.LOCAL_NOTIFICATIONS:
                // A null list is still assigned, which clears LocalNotificationInfos.
                var infos = data[0];
                if (infos != null)
                {
                    var time = Time.realtimeSinceStartup;
                    for (int i = 0, length = infos.Count; i < length; i++)
                    {
                        var s = infos[i][0].FloatValue;
                        // Rewrites the received Json in place. An offset of 30 at realtime 200
                        // becomes 230, so later code can compare it directly with
                        // Time.realtimeSinceStartup.
                        infos[i][0] = (Json)(time + s);
                    }
                }
                LocalNotificationInfos = infos;
                break;
			case UpdateBuildStatusType.CORPS_INCOME:
				CorpsIncome.Value = data[0].BoolValue;
				break;
			case UpdateBuildStatusType.CORPS_REQUEST_MESSAGE:
				CorpsMessage.Value = data[0].BoolValue;
				break;
            case (UpdateBuildStatusType.ATARI):
                AtariCanFight.Value = data[0].BoolValue;
                break;
		}
	}

    /// <summary>
    /// Follow-up requests already in flight are not in _map, so their replies can still restart
    /// timers after this call.
    /// </summary>
    public static void StopAllRequest()
    {
        foreach (var item in _map.Values)
        {
            CoroutineEx.StopCoroutine(item);
        }
        _map.Clear();
    }
}

/// <summary>
/// Event channel keyed by UpdateBuildStatusType; sendDispatchData calls DispatchCallback on the
/// single shared instance with the id and its payload.
/// </summary>
public class AllBuildStatusEvent : BaseEvent<UpdateBuildStatusType>
{
}
