/*
 * Holds one war level's runtime state: id, souls earned, map state, a remaining-time countdown and
 * stronghold data keyed by part index. Static values such as name, limits and part count are read
 * from the stage settings by ID on each access. The constructor starts a one-second countdown that
 * RemoveTimer stops. SetData fills the strongholds from server progress, and Update applies one
 * battle result and dispatches LEVEL_INFO.
 */
using Common.Settings;
using System.Collections.Generic;
using Engine.Utility;
using static Common.Data.Datas;

public class WarLevelStruct {

    #region Field Out

    public int ID { get; private set; }

    public string Name {
        get { return SBSettings.Stage[ID].Name; }
    }

    public int LimitLv {
        get { return SBSettings.Stage[ID].LimitLv; }
    }

    public int LimitStage {
        get { return SBSettings.Stage[ID].LimitStage; }
    }

    public int LimitSoul {
        get { return SBSettings.Stage[ID].LimitSoul; }
    }

    public int GetPartId(int partIdx) {
        return SBSettings.Stage[ID].GetPartId(partIdx);
    }

    public int GetIconId() {
        return SBSettings.Stage[ID].Icon;
    }

    public bool IsActivities {
        get { return ID > 100; }
    }

    #endregion
    public int ParentLevelId {
        get {
            // Integer division drops the last two digits, so 305 maps to 3 and ids below 100 map
            // to themselves; MapName uses this, so an event level shares its parent's map.
            if (ID < 100) { return ID; } else { return ID / 100; }
        }
    }
    #region Sub Level Status
    /// <summary>
    /// 已闖關數
    /// </summary>
    public int ClearSubLevelNum {
        get {
            int num = 0;
            foreach (var obj in _subLevelData) {
                // Strongholds added beyond the stage's part count from extra server keys are left
                // out of the clear count.
                if (obj.Value.PartIndex <= AllSubLevelNum && obj.Value.IsClear)
                    num++;
            }
            return num;
        }
    }

    /// <summary>
    /// 關卡總數量
    /// </summary>
    public int AllSubLevelNum {
        get { return SBSettings.Stage[ID].MaxPartNum; }
    }

    #endregion
    #region Soul Status
    /// <summary>
    /// 火之魂數量
    /// </summary>
    private int _soulNum;

    public int SoulNum {
        get { return _soulNum; }
        set {
            _soulNum = value;
        }
    }

    public int PreSoul {get;set;}

    public int AllSoulNum {
        // Three soul slots per stronghold, e.g. 15 parts give 45.
        get { return AllSubLevelNum * 3; }
    }

    public int SubLevelCount {
        get { return _subLevelData.Count; }
    }
    #endregion
    /// <summary>
    /// 關卡狀態
    /// </summary>

    private WarMapState _state;

    public WarMapState State {
        get { return _state; }
        set {
            _state = value;
        }
    }


    public int Time {
        get { return _time; }
        set {
            _time = value;
            // Negative values are stored with no event; every set to 0 or above sends REMAIN_TIME,
            // and reaching exactly 0 also sends TIME_OUT.
            if (_time >= 0) {
                WarData.WarEvent.DispatchCallback(UpdateWarDataType.REMAIN_TIME, ID);
                if (Time == 0) {
                    WarData.WarEvent.DispatchCallback(UpdateWarDataType.TIME_OUT, ID);
                }
            }
        }
    }

    private int _time;

    public ICollection<int> SubLevelIndexs {
        get { return _subLevelData.Keys; }
    }

    public string MapUrl {
        get {
            return "images/war/map/" + MapName;
        }
    }
    public string MapName {
        get {
            return "map_" + ParentLevelId;
        }
    }

    public int MapVer {
        get {
            return 1;
        }
    }

    private IDictionary<int , WarSubLevelStruct> _subLevelData;

    public WarLevelStruct(int id, int clearStrongholdNum, int soulNum, WarMapState state, int time) {
        ID = id;
        SoulNum = soulNum;
        State = state;
        Time = time;
        // Decrements only while above 0, so the countdown stops at 0 on its own; the timer is
        // keyed by this object for RemoveTimer.
        TimerEx.OnTimer(this, 1f, (elapsed) => { if (Time > 0) Time--; });
        _subLevelData = new Dictionary<int, WarSubLevelStruct>();
        // The dictionary is created before this log because ClearSubLevelNum iterates it.
        DebugEx.Log(string.Format("關卡資料 [{0}, {1}, {2}, {3}]", ID, ClearSubLevelNum, SoulNum, State));
    }

    public void RemoveTimer() {
        TimerEx.RemoveTimer(this);
    }

    public void SetData(Json data) {
        // First pass: adds a closed placeholder for each configured part not yet present, built
        // from a default of not cleared, three empty soul slots and an attack count of 0. Parts
        // whose configured id is -1 are skipped.
        for (int i = 1; i <= AllSubLevelNum; i++) {
            if (_subLevelData.ContainsKey(i)) { continue; }
            int id = GetPartId(i);
            if (id != -1)
                _subLevelData.Add(i, new WarSubLevelStruct(i, id, Json.Parse("[0,[0,0,0],{\"c\":0}]"), false, IsActivities));
        }

        // Second pass: each server key is a part index. Existing entries are opened and reloaded,
        // and unknown ones with a valid id are added as open.
        foreach (string key in data.Keys) {
            int partIndex = System.Convert.ToInt32(key);
            /// 在據點下
            if (_subLevelData.ContainsKey(partIndex)) {
                _subLevelData[partIndex].IsOpen = true;
                _subLevelData[partIndex].Initial(data[key]);
            }
            else {
                int id = GetPartId(partIndex);
                if (id != -1)
                    _subLevelData.Add(partIndex, new WarSubLevelStruct(partIndex, id, data[key], true, IsActivities));
                continue;
            }
        }

    }

    /// <summary>
    /// 取得據點資料
    /// </summary>
    /// <param name="subLevelId">據點 Id</param>
    /// <returns>據點資料</returns>
    public WarSubLevelStruct GetData(int subLevelId) {
        if (_subLevelData == null) {
            return null;
        }
        if (_subLevelData.ContainsKey(subLevelId)) {
            return _subLevelData[subLevelId];
        }
        return null;
    }

    public bool IsContainSubLevelData() {
        if (_subLevelData.Count <= 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 關卡更新 將關卡更新到本機
    /// </summary>
    public void Update(int subLevelId, Json data) {
        DebugEx.Log("據點更新資料 Id ", subLevelId, " ", data.ToString());
        // Only a win (first value 1) changes anything; a loss leaves all state untouched and sends
        // no event.
        if (data[0].IntValue == 1) {
            // Each 1 in the soul array adds one soul, e.g. [1,0,1] adds 2.
            for (int i = 0; i < data[1].Count; i++) {
                if ((int)data[1][i] == 1)
                    SoulNum ++;
            }

            if (_subLevelData.ContainsKey(subLevelId)) {
                _subLevelData[subLevelId].Update(data);
            }

            // The clear check runs after the stronghold is updated, so the part just won counts.
            if(ClearSubLevelNum == AllSubLevelNum)
                State = WarMapState.CLEAR;

            int nextSubLevelId = CheckNextSubLevel(subLevelId);
            if (nextSubLevelId != -1) {
                _subLevelData[nextSubLevelId].IsOpen = true;
            }
            WarData.WarEvent.DispatchCallback(UpdateWarDataType.LEVEL_INFO, this);
        }
    }
    /// <summary>
    /// 確認下一個關卡 -1 = 沒有下一個關卡
    /// </summary>
    public int CheckNextSubLevel(int subLevelId) {
        int nextSubLevelId = subLevelId + 1;
        // After part 3 of 15, this returns 4 if part 4 exists and is closed; after part 15 it
        // returns -1.
        if (_subLevelData.ContainsKey(nextSubLevelId) && nextSubLevelId <= AllSubLevelNum) {
            if (_subLevelData[nextSubLevelId].IsOpen == false)
                return nextSubLevelId;
            else
                return -1;
        } else {
            return -1;
        }
    }
}
