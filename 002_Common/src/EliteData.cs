/*
 * Holds the alliance elite tournament data as a fixed tree of six groups, each with five pages of
 * sixteen teams. It also keeps the schedule state, history records and a per-team cache. Each
 * server reply stored here has its "alive" field rewritten from seconds-remaining into an absolute
 * Time.realtimeSinceStartup deadline. That is how GroupStruct, GameStruct, RecordStruct and
 * TeamCache decide whether data is stale: expired or missing entries return null or 0 so the
 * caller knows to request again. Display text and award rows are looked up in the SBSettings
 * tables by group and page index.
 */
using UnityEngine;
using System;
using Engine.Resource;
using Engine.Utility;

using LinqTools;
using System.Linq;
using Common.Data;

using Common.Settings.Tables;
using Common.Settings;

/// <summary>
/// One instance is reached through Common.Data.Datas.EliteData, which PageStruct.Name uses to find
/// its group.
/// </summary>
public class EliteData
{ 
    /// <summary> 精英分組期總數</summary>
    public static readonly int MAX_GROUP_COUNT = 5;
    /// <summary> 每個精英分組期分頁數 </summary>
    public static readonly int MAX_PAGE_COUNT = 5;
    /// <summary> 每個分頁參賽的隊伍數</summary>
    public static readonly int MAX_TEAM_COUNT = 16;
    /// <summary> 各期的活動名稱</summary>
    private static readonly int[] GROUP_NAME  = new int[] { 55001, 55001, 55002, 55003, 55004, 55005 };
    /// <summary> 各期的活動開打時間</summary>
    private static readonly int[] GROUP_TIME  = new int[] { 55012, 55012, 55011, 55010, 55009, 55008 };
    /// <summary> 額外獎勵的起始ID</summary>
    public  static readonly int AWARD_EXTRA_ID= 490;
    /// <summary> 每個分頁獎勵的起始ID</summary>
    private static readonly int[][] AWARD_ID  = new int[][]
    {
        null,
        new int[] {500},                        // case 1:
        new int[] {505, 510, 515, 520},         // case 2:
        new int[] {525, 530, 535, 540, 545},    // case 3:
        new int[] {550, 555, 560, 565, 570},    // case 4:
        new int[] {575, 580, 585, 590, 595},    // case 5:
    };

    /// <summary> 各期活動資料 </summary>
    public GroupStruct[] GroupDatas { get; private set; }
    /// <summary> 當前選中期別 </summary>
    public GroupStruct CurrentGroupData { get; set; }
    /// <summary> PageDetail 的快取 </summary>
    public TeamCache TeamDataCache { get; private set; }

    /// <summary>
    /// Builds MAX_GROUP_COUNT + 1 = 6 groups so GroupIndex runs 0 to 5, matching the six entries of
    /// GROUP_NAME and GROUP_TIME. Group 0 is selected first.
    /// </summary>
    public EliteData()
    {
        int size = MAX_GROUP_COUNT + 1;
        GroupDatas = new GroupStruct[size];
        for(int i = 0;i < size; ++i) {
            GroupDatas[i] = new GroupStruct(i);
        }
        CurrentGroupData = GroupDatas[0];

        TeamDataCache = new TeamCache();
    }
    
    /// <summary>
    /// 聯盟精英分組期
    /// </summary>
    public class GroupStruct
    {
        /// <summary>
        /// Null until SetData. IsExpire and PageCount check for that, while MaxGroupCount, IsStart
        /// and LeftUpdateTime read it directly and so need SetData first.
        /// </summary>
        private Json _data;

        public GroupStruct(int index)
        {
            GroupIndex = index;
            // Every group always owns MAX_PAGE_COUNT pages, however many the server reports.
            PageDatas = new PageStruct[EliteData.MAX_PAGE_COUNT];
            for (int i = 0; i < EliteData.MAX_PAGE_COUNT; i++)
            {
                PageDatas[i] = new PageStruct(index, i);
            }
            CurrentPageData = PageDatas[0];

        }
        /// <summary> 期數索引值 </summary>
        public int GroupIndex { get; private set; }

        /// <summary> 分頁數集合 </summary>
        public PageStruct[] PageDatas { get; private set; }

        /// <summary> 當前的頁數 </summary>
        public PageStruct CurrentPageData { get; private set; }

        /// <summary>
        /// 更新分頁的隊伍資訊內容
        /// </summary>
        public void SetData(Json data)
        {
            this._data = data;
            // Overwrites "alive" in the caller's Json with an absolute deadline: 30 seconds left
            // at realtime 100 stores 130.
            _data["alive"] = Time.realtimeSinceStartup + data["alive"].FloatValue;

            // PageCount comes from the same data's "teams" count, so page i gets teams[i] and,
            // when a "result" key exists, result[i].
            int count = this.PageCount;
            for (int i = 0; i < count; i++)
            {
                
                Json teamData = data["teams"][i];
                Json resultData = data.ContainsKey("result") ? data["result"][i] : null;
                PageDatas[i].SetTeamData(teamData, resultData);
            }
        }

        /// <summary> 切換Page 分頁頁數 </summary>
        public void ChangePage(int pageIndex)
        {
            // Keeps the index inside the server-reported pages: with 3 pages, a request for 7
            // selects page 2.
            pageIndex = Mathf.Clamp(pageIndex, 0, PageCount - 1);
            CurrentPageData = PageDatas[pageIndex];
        }

        /// <summary> 最多分幾期 (等級 * 10) </summary>
        public int MaxGroupCount { get { return _data["group"][1].IntValue; } }
        /// <summary> 當前活動是否已開始 </summary>
        public bool IsStart      { get { return _data["start"].BoolValue; } }
        /// <summary> 聯盟活動的剩餘時間</summary>
        public int LeftUpdateTime{ get { return Mathf.CeilToInt(_data["alive"].FloatValue - Time.realtimeSinceStartup); } }
        /// <summary> 聯盟是否過期了 </summary>
        public bool IsExpire      { get { return _data == null || Time.realtimeSinceStartup >= _data["alive"].FloatValue; } }
        /// <summary>
        /// Number of pages the server sent, or 0 before SetData.
        /// </summary>
        public int PageCount { get { return _data == null ? 0 : _data["teams"].Count; } }
        
        /// <summary> 聯盟活動名稱 </summary>
        public string Name      { get { return SBSettings.String[GROUP_NAME[GroupIndex]].Msg; } }

        /// <summary> 聯盟活動時間 </summary>
        public string StartTime { get { return SBSettings.String[GROUP_TIME[GroupIndex]].Msg; } }
    }

#region Page 分頁
    /// <summary>
    /// 聯盟精英每期的分頁
    /// </summary>
    public class PageStruct
    {
        /// <summary>
        /// Pre-creates 16 team slots plus empty schedule and record holders, so each page keeps the
        /// same objects across updates.
        /// </summary>
        public PageStruct(int groupIndex, int pageIndex)
        {
            GroupIndex = groupIndex;
            PageIndex  = pageIndex;

            TeamDatas = new SeasonTeamStruct[EliteData.MAX_TEAM_COUNT];
            for (int i = 0; i < EliteData.MAX_TEAM_COUNT; i++)
            {
                TeamDatas[i]       = new SeasonTeamStruct(i);
            }

            GameData   = new GameStruct();
            RecordData = new RecordStruct();
        }

        /// <summary> 隊伍資料集合 </summary>
        public SeasonTeamStruct[] TeamDatas { get; private set; }
        /// <summary> 淘汰賽隊伍資料集合 </summary>
        public SeasonTeamStruct[] TeamResultDatas { get; private set; }
        /// <summary> 賽制資料集合</summary>
        public GameStruct GameData { get; private set; }
        /// <summary> 歷史回顧資料集合 </summary>
        public RecordStruct RecordData { get; private set; }

        /// <summary> 期別索引 </summary>
        public int GroupIndex { get; private set; }
        /// <summary> 頁次索引 </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// 淘汰賽4個簽的中獎隊伍
        /// </summary>
        public Common.Settings.Tables.ActivityRewardTable.Row[] Awards
        {
            get
            {
                // Five consecutive award rows from the start id for this group and page: group 2,
                // page 1 starts at 510 and yields rows 510 to 514. A new array is built on every
                // read.
                int start = AWARD_ID[GroupIndex][PageIndex];
                Common.Settings.Tables.ActivityRewardTable.Row[] awardRewards = new Common.Settings.Tables.ActivityRewardTable.Row[5];

                for (int i = 0; i < awardRewards.Length; i++) {
                    awardRewards[i] = SBSettings.ActivityReward.GetNewRowData(start + i);
                }
                
                return awardRewards;
            }
        }

        /// <summary>
        /// 更新分頁的隊伍內容
        /// </summary>
        public void SetTeamData(Json teamData, Json resultData)
        {
            for (int i = 0; i < EliteData.MAX_TEAM_COUNT; i++)
            {
                // teamData must hold at least MAX_TEAM_COUNT entries; each slot is refreshed in
                // place.
                TeamDatas[i].SetData(teamData[i]);
            }

            // Cleared on every update, so result teams from an earlier reply never linger.
            TeamResultDatas = null;
            if (resultData != null) {
                TeamResultDatas = new SeasonTeamStruct[4];
                for (int i = 0; i < 4; i++) {
                    // Result values are 1-based team positions: 3 refers to TeamDatas[2]. The
                    // result array shares those objects rather than copying them.
                    int index = resultData[i].IntValue-1;
                    TeamResultDatas[i] = TeamDatas[index];
                }
            }
        }

        /// <summary> 更新賽制內容 </summary>
        public void SetGameData(Json data)
        {
            GameData.SetData(data);
        }

        public bool HasMeJoin {
            // True when any of the 16 teams has the current user's id.
            get {return TeamDatas.Any((t) => t.Id == Datas.UserData.Id);}
        }

        /// <summary> 聯盟活動的名稱 </summary>
        public string Name
        {
            get
            {
                // The group name comes from the shared EliteData instance. The page part formats
                // string 55006 with the 1-based page number, and the two are joined by a space.
                var groupName = Common.Data.Datas.EliteData.GroupDatas[GroupIndex].Name;
                var pageName  = SBSettings.String[55006].Msg.ExCombineString(PageIndex + 1);
                return string.Format("{0} {1}", groupName, pageName);
            }
        }
    }
#endregion

#region Game 賽制表
    /// <summary>
    /// 聯盟資料的更新
    /// </summary>
    public class GameStruct
    {
        private Json _data;

        public GameStruct() {}

        /// <summary> 更新資料內容 </summary>
        public void SetData(Json data)
        {
            this._data = data;
            // Same conversion as in GroupStruct: the passed Json's relative "alive" becomes an
            // absolute deadline.
            _data["alive"] = Time.realtimeSinceStartup + data["alive"].FloatValue;
        }

                                                       
        /// <summary> 賽制景況的類型與更新的類型</summary>
        public GameType Type           { get { return (GameType)_data["step"].IntValue; } }
        /// <summary> 賽制內容的剩餘時間 </summary>
        public int LeftUpdateTime      { get { return Mathf.CeilToInt(_data["alive"].FloatValue - Time.realtimeSinceStartup); } }
        /// <summary> 賽制內容是否過期了？ </summary>
        public bool IsExpire           { get { return _data == null || LeftUpdateTime <= 0; } }


        /// <summary> 聯賽結果的美術資料 </summary>
        public Json RankData           { get { return _data.ContainsKey("rank") ? _data["rank"] : null; } }

        /// <summary> 歷史回顧資料 </summary>
        public Json RecordData         { get { return _data["record"]; } }
    }
#endregion

#region Record 歷史回顧
    /// <summary>
    /// 歷史回顧資料
    /// </summary>
    public class RecordStruct
    {
        /// <summary>
        /// Rank and playoff history each keep one reply; schedule and player records keep one reply
        /// per team id.
        /// </summary>
        private Json _rankData;
        private Json _playoffData;
        private Json _scheduleData     = new Json();
        private Json _playerRecordData = new Json();

        public RecordStruct() {}

        /// <summary> 更新資料內容 </summary>
        public void SetData(RecordType type, SeasonTeamStruct targetTeam, Json data)
        {
            // Converts "alive" to an absolute deadline before storing, as elsewhere in this file.
            data["alive"] = Time.realtimeSinceStartup + data["alive"].FloatValue;
            switch (type)
            {
                case RecordType.Rank:   _rankData = data; break;
                case RecordType.Schedule:
                {
                    // Keyed by the team's id, so each team's schedule expires on its own.
                    _scheduleData[targetTeam.Id]=data;
                } break;
                case RecordType.Playoff: _playoffData = data; break;
                case RecordType.PlayerRecord: {
                    _playerRecordData[targetTeam.Id] = data;
                } break;
            }
        }

        /// <summary>得到個別資料的剩餘時間</summary>
        public int LeftUpdateTime(RecordType type, SeasonTeamStruct targetTeam)
        {
            // Expired or never-fetched entries report 0 seconds left.
            if (IsExpire(type, targetTeam)) {return 0;}

            int result = 0;
            // Rounded up, so 1.2 seconds left reads as 2.
            switch (type)
            {
                case RecordType.Rank:   result = Mathf.CeilToInt(_rankData["alive"].FloatValue - Time.realtimeSinceStartup); break;
                case RecordType.Schedule: result = Mathf.CeilToInt(_scheduleData[targetTeam.Id]["alive"].FloatValue - Time.realtimeSinceStartup); break;
                case RecordType.Playoff: result  = Mathf.CeilToInt(_playoffData["alive"].FloatValue - Time.realtimeSinceStartup); break;
                case RecordType.PlayerRecord: result = Mathf.CeilToInt(_playerRecordData[targetTeam.Id]["alive"].FloatValue - Time.realtimeSinceStartup);break;
            }
            return result;
        }

        /// <summary>
        /// A slot counts as expired when it is empty, lacks this team's id, or its deadline has
        /// passed.
        /// </summary>
        public bool IsExpire(RecordType type, SeasonTeamStruct targetTeam)
        {
            bool result = false;
            switch (type)
            {
                case RecordType.Rank:   result = (_rankData == null || Time.realtimeSinceStartup >= _rankData["alive"].FloatValue); break;
                case RecordType.Schedule:result = (_scheduleData == null || !_scheduleData.ContainsKey(targetTeam.Id) || Time.realtimeSinceStartup >= _scheduleData[targetTeam.Id]["alive"].FloatValue); break;
                case RecordType.Playoff: result = (_playoffData  == null || Time.realtimeSinceStartup >  _playoffData["alive"].FloatValue); break;
                case RecordType.PlayerRecord: result = (_playerRecordData == null || !_playerRecordData.ContainsKey(targetTeam.Id) || Time.realtimeSinceStartup >= _playerRecordData[targetTeam.Id]["alive"].FloatValue); break;
            }
            return result;
        }

        /// <summary> 得到對應歷史回顧類型的資料 </summary>
        public Json GetData(RecordType type, SeasonTeamStruct targetTeam)
        {
            // Returns the stored reply's "record" part while it is fresh, otherwise null.
            if (IsExpire(type, targetTeam)) { return null;}
            
            Json result = null;
            switch (type)
            {
                case RecordType.Rank:   result = _rankData["record"]; break;
                case RecordType.Schedule:result = _scheduleData[targetTeam.Id]["record"]; break;
                case RecordType.Playoff: result = _playoffData["record"];  break;
                case RecordType.PlayerRecord: result = _playerRecordData[targetTeam.Id]["record"]; break;
            }
            return result;
        }

        /// <summary> 得到對應歷史回顧的隊伍排名資料 </summary>
        public Json GetTeamRank(RecordType type, SeasonTeamStruct targetTeam)
        {
            // Rank has no separate rank field and returns its record data; schedule and player
            // records return their "rank" part; playoff matches no case and returns null.
            if (IsExpire(type, targetTeam)) {return null;}

            Json result = null;
            switch (type)
            {
                case RecordType.Rank:   result = GetData(type, targetTeam); break;
                case RecordType.Schedule:result     = _scheduleData[targetTeam.Id]["rank"]; break;
                case RecordType.PlayerRecord: result = _playerRecordData[targetTeam.Id]["rank"]; break;
            }
            return result;
        }
    }

    /// <summary>
    /// Values match the server's "step" field read by GameStruct.Type.
    /// </summary>
    public enum GameType
    {
        Game    = 1,
        Playoff = 2,
    }

    /// <summary>
    /// Chooses which slot RecordStruct reads or writes.
    /// </summary>
    public enum RecordType
    {
        Rank = 1,
        Schedule = 2,
        Playoff = 3,
        PlayerRecord = 4
    }
#endregion

#region TeamCache 快取
    /// <summary>
    /// 隊伍資料快取
    /// </summary>
    public class TeamCache
    {
        /// <summary>
        /// Json object keyed by team id; each value holds a "team" part and an absolute "alive"
        /// deadline.
        /// </summary>
        private Json _cache;

        public TeamCache()
        {
            _cache = new Json();
        }

        public void SetTeamData(string teamId, Json data)
        {
            // Converts the reply's relative "alive" to an absolute deadline and replaces any
            // earlier entry for the team.
            data["alive"] = Time.realtimeSinceStartup + data["alive"].FloatValue;
            _cache[teamId] = data;
        }

        public Json GetTeamData(string teamId)
        {
            if (IsExpire(teamId)) {return null;}
            // Returns null for unknown or stale teams, so callers refetch.
            return _cache[teamId]["team"];
        }

        public bool IsExpire(string teamId)
        {
            return ( !_cache.ContainsKey(teamId)
                   || Time.realtimeSinceStartup >= _cache[teamId]["alive"].FloatValue);
        }
    }
#endregion
}
