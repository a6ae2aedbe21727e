/*
 * Keeps the player's stage-level records in a dictionary keyed by level id, each a WarLevelStruct
 * built from server lists and padded with locked defaults for every configured stage id. Sub-level
 * data, battle results and elite-level time values are pushed into those records, and
 * UpdateWarTime refetches the times through RID190 whenever the app is restored. The constructor
 * hooks the restore event and Clear unhooks it, while ClearWarData stops each level's timer and
 * empties the table.
 */
using Common.Settings;
using Engine.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

namespace Common.Data
{
    public class WarData : IGameDatas
    {
        IDictionary<int, WarLevelStruct> _levelData;

        public WarData()
        {
            _levelData = new Dictionary<int, WarLevelStruct>();
            WarEvent = new UpdateWarDataEvent();

            RecordLevelId = -1;
            RecordSubLevelIndex = -1;
            RecordLastWarLevelIdList = 1;

            // Subscribed in the constructor rather than in SetData, so each instance stays
            // subscribed until Clear is called.
            ApplicationEx.OnAppRestore += this.ResetTimeData;
        }

        public UpdateWarDataEvent WarEvent { get; private set; }

        public WarResultStruct ResultData { get; private set; }

        public bool IsReLoad { get; set; }
        public int RecordLevelId { get; set; }
        public int RecordSubLevelIndex { get; set; }
        public int RecordLastWarLevelIdList { get; set; }

        /// <summary>
        /// 取得全部關卡(包含普通關&精英關)的碎片總數
        /// </summary>
        public int TotalSoulNum
        {
            get
            {
                int totalSoulNum = 0;
                foreach (KeyValuePair<int, WarLevelStruct> obj in _levelData)
                {
                    totalSoulNum += obj.Value.SoulNum;
                }
                return totalSoulNum;
            }
        }

        public int LevelCount
        {
            get { return _levelData.Count; }
        }

        /// <summary>
        /// Returns the dictionary's live key view, so it changes as levels are added or cleared.
        /// </summary>
        public ICollection<int> LevelIds
        {
            get
            {
                return _levelData.Keys;
            }
        }

        public void Clear()
        {
            ApplicationEx.OnAppRestore -= this.ResetTimeData;
            WarEvent.RemoveAllCallbacks();
        }
        public void SetData(Json data)
        {
            SetLevelInfo(data["list"]);
        }

        /// <summary>
        /// 更新精英關時間
        /// </summary>
        public void UpdateTimeData(Json data)
        {
            UpdateLevelTimeData(data["list"]);
        }

        /// <summary>
        /// 是否資料表內有制霸關卡資料
        /// </summary>
        public bool IsContainWarData()
        {
            if (_levelData.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public void SetLevelInfo(Json levelsData)
        {
            // Server keys arrive as strings, and each value array supplies fields 0 to 3, with
            // field 2 cast to WarMapState. An id already in the table is skipped, so repeated
            // calls never refresh existing levels unless ClearWarData ran first.
            foreach (string key in levelsData.Keys)
            {
                int levelId = System.Convert.ToInt32(key);
                if (_levelData.ContainsKey(levelId)) continue;
                _levelData.Add(levelId, new WarLevelStruct(levelId, (int)levelsData[levelId][0], (int)levelsData[levelId][1], (WarMapState)(int)levelsData[levelId][2], (int)levelsData[levelId][3]));
            }

            //初始化預設的關卡資料
            foreach (int levelId in SBSettings.Stage.GetLevelIDs())
            {
                if (_levelData.ContainsKey(levelId)) continue;
                _levelData.Add(levelId, new WarLevelStruct(levelId, 0, 0, WarMapState.LOCK, -1));
            }
        }

        public void UpdateLevelTimeData(Json levelsData)
        {
            // Each local level takes field 3 of its matching server entry as Time. Levels absent
            // from the list get 0, and server ids with no local record are ignored.
            foreach (KeyValuePair<int, WarLevelStruct> pair in _levelData)
            {
                bool bIsContain = false;
                foreach (string key in levelsData.Keys)
                {
                    int levelId = System.Convert.ToInt32(key);
                    if (pair.Key == levelId)
                    {
                        pair.Value.Time = (int)levelsData[levelId][3];
                        bIsContain = true;
                        break;
                    }
                }
                if (!bIsContain)
                {
                    // 清除時間資料
                    pair.Value.Time = 0;
                }
            }
        }

        /// <summary>
        /// 取得關卡資料
        /// </summary>
        public WarLevelStruct GetLevelData(int levelId)
        {
            if (_levelData.ContainsKey(levelId))
                return _levelData[levelId];
            return null;
        }

        public void SetSubLevelInfo(int levelId, Json subLevelsData)
        {
            if (_levelData.ContainsKey(levelId))
                _levelData[levelId].SetData(subLevelsData);
        }

        public WarSubLevelStruct GetSubLevelData(int levelId, int subLevelId)
        {
            if (_levelData.ContainsKey(levelId))
                return _levelData[levelId].GetData(subLevelId);
            return null;
        }

        void UpdateLevelData(int levelId, int subLevelId, Json data, Json spData)
        {
            if (_levelData.ContainsKey(levelId))
            {
                _levelData[levelId].Update(subLevelId, data);

                if (spData != null)
                {
                    _levelData[levelId].SetData(spData);
                }
            }
        }

        public void SetResultData(int levelId, int subLevelIndex, Json data)
        {
            // levelId must already be in the table, because the result of GetLevelData is
            // dereferenced here. The result's progress part is then applied to the sub-level, and
            // its SpPart, when present, is passed to that level's SetData.
            ResultData = new WarResultStruct(levelId, subLevelIndex, GetLevelData(levelId).CheckNextSubLevel(subLevelIndex), GetLevelData(levelId).IsActivities, data);
            UpdateLevelData(levelId, subLevelIndex, ResultData.Progress, ResultData.SpPart);
        }
        public void ClearWarData()
        {
            foreach (KeyValuePair<int, WarLevelStruct> pair in _levelData)
            {
                // Each level's timer is removed before the records are dropped.
                pair.Value.RemoveTimer();
            }
            _levelData.Clear();
        }
        public void ClearResultData()
        {
            ResultData = null;
        }

        /// <summary>
        /// 重新取得精英關時間
        /// </summary>
        public void ResetTimeData()
        {
            if (NetManager.IsConnectToServer())
            {
                CoroutineEx.StartCoroutine(UpdateWarTime());
            }
        }

        public IEnumerator UpdateWarTime()
        {
            DebugEx.Log("SendRID190 : 更新制霸時間資料");
            var req = new RID190Request();

            yield return NetManager.Send(req);

            // A null result is logged and ends the coroutine without showing any message.
            if (req.Result == null)
            {
                DebugEx.LogError("rid190 is NULL");
                yield break;
            }

            DebugEx.Log("收到rid190(更新時間)回傳資料: status:", req.Status, "data:", req.Result.ToString());

            // Status 0 hands the list to the shared Datas.WarData instance's UpdateTimeData rather
            // than calling it on this object; any other status is shown as a network error code.
            if (req.Status == 0)
            {
                // 刷新時間資料
                Datas.WarData.UpdateTimeData(req.Result);
            }
            else
            {
                string error = req.Status.ToString();
                MainControl.ShowNetErrorMsg(error);
            }
        }
    }
}
