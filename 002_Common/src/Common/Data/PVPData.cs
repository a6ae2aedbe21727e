/*
 * Keeps the client's PVP state: the server's opponent list minus beaten ids, a three-slot view of
 * the current page, the player's own record and the today/yesterday rank lists.
 * PVPListingFromServer fills the list and starts a countdown coroutine. SortListingItem or
 * ChangePageListing must run afterwards to fill the shown slots, and FilterList or AddDefeatMember
 * drop beaten opponents. SetOwnStruct must come before UpdateOwnStructValue, which folds
 * ResultData into the own record and keeps the reward data's achieve count equal to the win
 * streak.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LinqTools;
using Engine.Utility;
using Common;
using Common.Data;
using Assets.PVP.Scripts;
using Math = System.Math;

namespace Common.Data
{
    /// <summary>
    /// PVP data.
    /// </summary>
    public partial class PVPData : IGameDatas
    {
        /// <summary>
        /// Replaced by a new list on each PVPListingFromServer call, so a reference taken from
        /// PlayerListData before that call keeps the old contents.
        /// </summary>
        private List<PVPPlayerInfoStructNew> _playerList = new List<PVPPlayerInfoStructNew>();
        private PVPRankListData _todayRankList = new PVPRankListData();
        private PVPRankListData _yesterdayRankList = new PVPRankListData();
        /// <summary>
        /// Starts holding null until a rank list is assigned to it.
        /// </summary>
        private ValueObserver<PVPRankListData> _currentRanklist = new ValueObserver<PVPRankListData>(null);
        private PVPRewardListData _rewardListData = new PVPRewardListData();
        /// <summary>
        /// The three opponents on the current page; a slot is null when the page has fewer than
        /// three and the list holds under four players.
        /// </summary>
        private PVPPlayerInfoStructNew[] _currShowList = new PVPPlayerInfoStructNew[3];
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PVPData"/> class.
        /// </summary>
        public PVPData() { }

        public List<PVPPlayerInfoStructNew> PlayerListData
        {
            get { return _playerList; }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear() { }

        /// <summary>
        /// 今日排行榜
        /// </summary>
        public PVPRankListData TodayRanklist { get { return _todayRankList; } }

        /// <summary>
        /// 昨日排行榜
        /// </summary>
        public PVPRankListData YesterdayRanklist { get { return _yesterdayRankList; } }

        /// <summary>
        /// 當前 Rankinglist 
        /// ( _tabType.Selected == 0 ) ? TodayRanklist : YesterdayRankList;
        /// </summary>
        public ValueObserver<PVPRankListData> CurrentRanklist { get { return _currentRanklist; } }
                   
        /// <summary>
        /// PVP RewardListData
        /// </summary>
        public PVPRewardListData RewardListData { get { return _rewardListData;} }

         /// <summary> 儲存當前PVP的Result </summary>
        public PVPResultStruct ResultData {get;set;} 
        /// <summary> 判斷是否正在PK </summary>
        public bool BattleFlag {get;set;}

        /// <summary>
        /// Server "defeat" array of beaten ids; new ids are appended by writing at index Count.
        /// </summary>
        private Json DefeatList { get; set; }

        /// <summary>
        /// Seconds, from the server's "time" field, that DoCountTime waits before TimeFlag turns
        /// true.
        /// </summary>
        private int UpdateTime { get; set; }

        private PVPPlayerInfoStructNew[] CurrShowList
        {
            get
            {
                return _currShowList;
            }
        }

        public PVPPersonalStruct OwnStruct { get; private set; }

        /// <summary>
        /// False while the countdown runs, true once UpdateTime seconds have passed; read by
        /// ShouldUpdateListing.
        /// </summary>
        private bool TimeFlag { get; set; }

        #region Logic        
        public bool HasPlayerList
        {
            get
            {
                return (PlayerListData.Count > 0) ? true : false;
            }
        }

        /// <summary>
        /// Index is a slot 0 to 2 of the current page and may return null.
        /// </summary>
        public PVPPlayerInfoStructNew GetShowListIndor(int index)
        {
            return CurrShowList[index];
        }

        /// <summary>
        /// Sets the own struct.
        /// </summary>
        /// <param name="ownInfo">Own info.</param>
        public void SetOwnStruct(Json ownInfo)
        {
            OwnStruct = new PVPPersonalStruct(ownInfo);
            // The reward list's achieve count mirrors the current win streak.
            RewardListData.SetAchieveTimes(OwnStruct.ComboWin);
        }

        /// <summary>
        /// 更新OwnStruct本地端的資料
        /// </summary>
        public void UpdateOwnStructValue()
        {
            // Needs ResultData and OwnStruct already set: the daily score is added, while streak
            // and morale are replaced with the result's values.
            OwnStruct.ScoreByDay += ResultData.Score;
            OwnStruct.ComboWin = ResultData.Streak;
            RewardListData.SetAchieveTimes(OwnStruct.ComboWin);
            OwnStruct.Morale = ResultData.Ki;

            if(ResultData.IsWin)
                OwnStruct.Win ++;
            else{
                OwnStruct.Failed ++;
            }
        }
        
        /// <summary>
        /// Sets the PVP listing.
        /// </summary>
        /// <param name="playerInfo">Player info.</param>
        public void PVPListingFromServer(Json playerInfo)
        {
            // "lists" is a Json object keyed by player id; each value holds that opponent's
            // fields.
            Json playerList = playerInfo["lists"];
            
            DefeatList = playerInfo["defeat"];
            UpdateTime = playerInfo["time"].IntValue;
            // Each call starts another countdown, which sets TimeFlag false at once and true after
            // UpdateTime seconds.
            CoroutineEx.StartCoroutine(DoCountTime());
            int index = 0;
            _playerList = new List<PVPPlayerInfoStructNew>();
            // Resets to page 1 but leaves _currShowList untouched; SortListingItem must run to
            // show the new list.
            SetPageIdx(1);

            foreach (Json d in playerList)
            {
                // Keys are matched to values by position, so the counter must advance for every
                // entry, skipped ones included.
                string[] playerKey = playerList.Keys;
                PVPPlayerInfoStructNew tempData = new PVPPlayerInfoStructNew();
                tempData.SetData(playerKey[index], d);
                // Opponents already in DefeatList are left out of the listing.
                if(!HasDefeat(tempData.ID)){
                    PlayerListData.Add(tempData);
                }
                index++;
            }          
        }

        /// <summary>
        /// Removes the opponent shown in slot index and records its id as beaten, but leaves
        /// _currShowList as is until SortListingItem runs again.
        /// </summary>
        public void FilterList(int index)
        {
            PVPPlayerInfoStructNew  target = CurrShowList[index];
            
            if(target == null){
                DebugEx.LogError("FilterList 無效的名單");
                return;
            }

            // findIndex is used only in the log line below.
            int findIndex = PlayerListData.IndexOf(target);
            PlayerListData.Remove(target);
            
            if(HasDefeat(target.ID))
                return;

            // Writing at index Count appends the id to the Json array.
            DefeatList[DefeatList.Count] = target.ID;
            DebugEx.Log("FilterList DefeatList:",DefeatList.Count,"PlayerList:",PlayerListData.Count, "Delete ID", target.ID, "index:", findIndex);
        }

        public void AddDefeatMember(string AID)
        {
            // Drops every listing entry with this id, not only the first one.
            PlayerListData.RemoveAll(x => x.ID == AID);
            
            if(HasDefeat(AID))
                return;
            
            DefeatList[DefeatList.Count] = AID;
            DebugEx.LogWarning("增加已經清略的名單 AddDefeatList :", AID);
        }

        /// <summary>
        /// Whether the id is in the defeat list the server sent (or that was added since).
        /// </summary>
        private bool HasDefeat(string AID)
        {
            // Before any listing has arrived DefeatList is null, and no id counts as beaten.
            if (DefeatList == null)
                return false;

            foreach (Json d in DefeatList)
            {
                if (d.StringValue == AID)
                    return true;
            }
            return false;
        }

        public int PageIdx { get; private set; }

        public void SetPageIdx(int nPage)
        {
            PageIdx = nPage;
        }

        public void ChangePageListing()
        {
            if(PlayerListData.Count == 0)
                return;

            // Pages of three, rounded up: 7 players give ceil(7/3) = 3 pages, so from page 3 the
            // next page is 1.
            int PageMaxNum = Convert.ToInt16(Math.Ceiling(PlayerListData.Count/3f));
                
                if(PageIdx+1 > PageMaxNum){
                    PageIdx = 1;
                }
                else{
                    PageIdx ++;
                }

                SortListingItem(PageIdx);            
        }

        public void SortListingItem(int page)
        {
            if(PlayerListData.Count == 0)
                return;
            
            // Copy of the list; the loop reads from the copy by index.
            List<PVPPlayerInfoStructNew> CopyList = new List<PVPPlayerInfoStructNew>(PlayerListData);
            int num = 3;
            int i;

            // Fills slots for indices (page-1)*3 to page*3-1, mapped to slot i % 3. With 7 players
            // on page 3, i = 6 takes entry 6, and i = 7 and 8 wrap to entries 0 and 1.
            for(i = (page - 1)*num; i < page*num; i++){
                if(i < PlayerListData.Count){
                   _currShowList[i%num] = CopyList[i]; 
                }
                else
                {
                    // Under four players, slots past the end stay empty: 2 players on page 1 leave
                    // slot 2 null.
                    if(PlayerListData.Count < 4){
                        _currShowList[i%num] = null;
                    }
                    else{
                        // With four or more players the page wraps to the start of the list so
                        // three opponents are shown: 4 players on page 2 show entries 3, 0, 1.
                        _currShowList[i%num] = CopyList[i-PlayerListData.Count];
                    }
                }
            }
        }

        IEnumerator DoCountTime()
        {
            TimeFlag = false;
            // Waits on CoroutineEx's fixed-seconds timer using the server-given UpdateTime.
            yield return CoroutineEx.WaitForFixedSeconds(UpdateTime);
            TimeFlag = true;
            DebugEx.Log("TimeFlag:",TimeFlag);
        }

        /// <summary>
        /// A refresh is allowed when at most three opponents remain or the countdown has finished.
        /// </summary>
        public bool ShouldUpdateListing()
        {
            if(PlayerListData.Count > 3 && !TimeFlag){
                return false;
            }
            
            return true;
        }
        #endregion Logic
        
        /// <summary>
        /// PVP 排行榜
        /// </summary>
        public class PVPRankListData : SeasonData.RanklistData
        {
            /// <summary>
            /// Rows per rank page; TotalPage and the five-row loop in SetData both rely on it.
            /// </summary>
            private const int _maxRowInOnePage = 5;
            /// <summary>
            /// Total ranked rows reported by the server's "num" field.
            /// </summary>
            private int _totalRow;
            
            public PVPRankListData()
            {                
            }
                             
            #region logit            
                       
            /// <summary>
            /// Reallocates Pages only when the page count changes or none exist yet, so filled
            /// pages survive an update with the same count. For example, 12 rows gives 3 pages.
            /// </summary>
            private void SetTotalRow(int len)
            {
                int oldPages = TotalPage();
                _totalRow = len;
                int newPages = TotalPage();

                if (oldPages != newPages || Pages == null) {
                    Pages = new Page[TotalPage()];
                }
            }

            public int TotalPage()
            {
                // Zero rows give zero pages, and SetData then returns before touching Pages.
                int numOfFullPages = _totalRow / _maxRowInOnePage;
                return _totalRow % _maxRowInOnePage == 0 ? numOfFullPages : numOfFullPages + 1;
            }

            /// <summary>
            /// Reads up to five players from "list", reorders each entry's fields into [2], [0],
            /// [1], and stores them as the page at CurrentPage. Also builds Me from "myrank",
            /// "mydata"[1] and the user's nickname.
            /// </summary>
            public override void SetData(Json data)
            {
                Json pageData  = data["list"];
                string[] dataKey;
                dataKey = pageData.Keys;
                
                Json rankList = new Json();
                string playerId = string.Empty;

                SetTotalRow(data["num"].IntValue);

                for (int listCount=0; listCount<5; listCount++)
                {
                    Json list = new Json();
                    // Stops early when the server sent fewer than five entries.
                    if (listCount >= data["list"].Count) {break;}

                    playerId = dataKey[listCount];
                    list.AddItem(pageData[playerId][2]);
                    list.AddItem(pageData[playerId][0]);
                    list.AddItem(pageData[playerId][1]);
                    rankList.AddItem(list);
                }

                Me = new PageRow
                {
                    Rank  = data["myrank"].IntValue,
                    Name  = Datas.UserData.NickName,
                    Score = data["mydata"][1].IntValue,
                };
                
                // 昨日如果沒有資料，會造成 NullReferenceException
                if (Pages.Length == 0) { return;}
                // A page is created on first use, since SetTotalRow allocates only the array.
                if (Pages[CurrentPage - 1] == null) {
                    Pages[CurrentPage - 1] = new Page();
                }

                Pages[CurrentPage - 1].SetData(rankList);
            }
            #endregion
        }

        /// <summary>
        /// PVP Reward List Data.
        /// </summary>
        public class PVPRewardListData
        {
            public PVPRewardListData() { }

            /// <summary>  達成次數 </summary>
            public int AchieveTimes { get; private set; }
            /// <summary>  已領取次數 </summary>
            public int AlreadyGotTimes {get; private set; }
            /// <summary>  可領取Flag </summary>
            private ValueObserver<bool> _hasReward = new ValueObserver<bool>(false);

            public void SetAchieveTimes(int achieveTimes)
            {
                AchieveTimes   = achieveTimes;
            }

            public void SetAlreadyGotTimes(int alreadyGotTimes)
            {
                AlreadyGotTimes = alreadyGotTimes;
            }

            /// <summary>
            /// Observable flag for claimable rewards; it starts false and nothing in this class
            /// sets it.
            /// </summary>
            public ValueObserver<bool> HasReward
            {
                get{return _hasReward;} 
            }
        }
    }
}
