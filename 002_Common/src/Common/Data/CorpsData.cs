/*
 * Keeps client-side corps state: the paged corps list, each corps' details and member roster, and
 * donation data. CorpsData is the holder reached through Datas.CorpsData; CorpsAllListData.SetData
 * builds a page array sized by the total page count and fills only the current page, and
 * CorpsPage.SetLeaguePageData rebuilds the shared AllLeagueMap from that page. LeagueData parses a
 * corps row and, via SetMemberData, its MemberStruct roster, reusing the user's own MemberStruct
 * from OwnDatas when it appears. Limits and member permissions are looked up in SBSettings tables
 * on each read, so the levels and positions involved must exist there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Engine.Utility;

namespace Common.Data
{
    public class CorpsData : IGameDatas
    {
        /// <summary>
        /// LeagueData.GetStatus maps Status 0 and 1 to the first two values and every other number
        /// to MEMBER_PROGRESS, so MEMBER_FINISHED does not come from there.
        /// </summary>
        public enum MEMBER_TYPE
        {
            MEMBER_YES = 0,
            MEMBER_NOT_YET = 1,
            MEMBER_PROGRESS = 2,
            MEMBER_FINISHED = 3,
        }

        private bool _bDoesJoin;
        private CorpsAllListData _pageListData = new CorpsAllListData();
        private Dictionary<int, LeagueData> _allLeagueMap = new Dictionary<int, LeagueData>();
        private JournalData _journalData = new JournalData();
        private ManageData _manageData = new ManageData();
        private CorpsOwnData _ownData = new CorpsOwnData();

        public CorpsData()
        {
        }

        /// <summary>
        /// Leaves every sub-store, the join flag and CurrentMsgAID as they are.
        /// </summary>
        public void Clear()
        {
        }

        public string CurrentMsgAID
        {
            get;
            set;
        }

        public bool DoesJoin
        {
            get
            {
                return _bDoesJoin;
            }
        }

        public void SetDoesJoin(bool bType)
        {
            _bDoesJoin = bType;
        }

        public CorpsAllListData PageListData
        {
            get
            {
                return _pageListData;
            }
        }

        public Dictionary<int, LeagueData> AllLeagueMap
        {
            get
            {
                return _allLeagueMap;
            }
        }

        public JournalData JournalDatas
        {
            get
            {
                return _journalData;
            }
        }

        public ManageData ManageDatas
        {
            get
            {
                return _manageData;
            }
        }

        public CorpsOwnData OwnDatas
        {
            get
            {
                return _ownData;
            }
        }
    }

    public class CorpsAllListData
    {
        /// <summary>
        /// Page numbers start at 1; SetData sizes Pages one larger than TotalPage so a page number
        /// indexes it directly.
        /// </summary>
        private int _currentPage = 1;

        public CorpsAllListData()
        {
        }

        public CorpsPage[] Pages
        {
            get;
            private set;
        }

        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                _currentPage = value;
            }
        }

        public int TotalPage
        {
            get;
            private set;
        }

        /// <summary>
        /// All work happens on the first MoveNext and the iterator then ends, so it must be
        /// enumerated or run as a coroutine to take effect.
        /// </summary>
        public IEnumerator SetData(Json data)
        {
            Json pageInfo = data["p"];
            Json list = data["list"];

            this.TotalPage = pageInfo[1].IntValue;
            // Each call replaces the array, dropping pages loaded earlier; e.g. p = [2, 5] makes
            // six slots, stores the parsed page in slot 2 and leaves slots 0, 1, 3, 4 and 5 null.
            this.Pages = new CorpsPage[this.TotalPage + 1];
            // The current page from the reply must lie between 0 and TotalPage, or the store below
            // throws IndexOutOfRangeException.
            this.CurrentPage = pageInfo[0].IntValue;

            CorpsPage page = new CorpsPage();
            page.SetLeaguePageData(list);
            this.Pages[this.CurrentPage] = page;

            yield break;
        }
    }

    public class CorpsPage
    {
        public CorpsPage()
        {
        }

        public PageRow[] Rows
        {
            get;
            private set;
        }

        public void SetLeaguePageData(Json data)
        {
            // The shared AllLeagueMap is emptied first, so afterwards it holds only the corps on
            // this page.
            Datas.CorpsData.AllLeagueMap.Clear();

            int count = data.Count;
            this.Rows = new PageRow[count];

            for (int i = 0; i < count; i++)
            {
                LeagueData league = new LeagueData();
                league.SetData(data[i]);

                this.Rows[i] = new PageRow();
                this.Rows[i].LStruct = league;

                // Dictionary.Add throws ArgumentException if two rows share an LID.
                Datas.CorpsData.AllLeagueMap.Add(league.LID, league);
            }
        }
    }

    public class PageRow
    {
        public PageRow()
        {
        }

        public LeagueData LStruct
        {
            get;
            set;
        }
    }
}

public class LeagueData
{
    /// <summary>
    /// Roster keyed by AID; _progressListMap holds the separate set loaded by
    /// SetProgressMemberData.
    /// </summary>
    private Dictionary<string, MemberStruct> _leagueMap = new Dictionary<string, MemberStruct>();
    private Dictionary<string, MemberStruct> _progressListMap = new Dictionary<string, MemberStruct>();

	public LeagueData()
    {
    }

    public Dictionary<string, MemberStruct> LeagueMap
    {
        get
        {
            return _leagueMap;
        }
    }

    /// <summary>
    /// A snapshot in dictionary enumeration order, not sorted.
    /// </summary>
    public MemberStruct[] LeagueMapToArray()
    {
        MemberStruct[] temp = new List<MemberStruct>(LeagueMap.Values).ToArray();
        return temp;
    }

    public void UpgradeLv(int newLV)
    {
        this.LV = newLV;
    }

    /// <summary>
    /// Walks members in position order and keeps those who are not the given AID, not already at
    /// the given position, and whose Power does not exceed the CanAppoint of the user's own
    /// MemberStruct; e.g. with CanAppoint 3, members of Power 4 are skipped.
    /// </summary>
    public MemberStruct[] FillterExceptPosition(int position,string AID="")
    {
        List<MemberStruct> toggleList = new List<MemberStruct>();

        foreach (MemberStruct ms in GetSortOutLeagueMapByPosition())
        {
            if (AID == ms.AID) continue;
            if (ms.Position == position) continue;

            if (Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.CanAppoint < ms.Power) continue;

            toggleList.Add(ms);
        }
        return toggleList.ToArray();
    }

    /// <summary>
    /// Keeps, in position order, members whose authority entry allows being appointed commander.
    /// </summary>
    public MemberStruct[]  FillterCanBeCommander()
    {
        List<MemberStruct> toggleList = new List<MemberStruct>();

        foreach (MemberStruct ms in GetSortOutLeagueMapByPosition())
        {
            if (true == ms.CanAppointedCommander)
            {
                toggleList.Add(ms);
            }
        }

        return toggleList.ToArray();
    }

    /// <summary>
    /// Sorted with menberComparer, so online members come first, then by Position and DonateTotal.
    /// </summary>
    public List<MemberStruct> GetSortOutLeagueMapByDonate()
    {
        List<MemberStruct> temp = new List<MemberStruct>(LeagueMap.Values);
        menberComparer temp_menberComparer = new menberComparer();
        temp.Sort(temp_menberComparer);

        return temp;
    }

    /// <summary>
    /// Sorted with menberComparerByPosition: ascending Position number, so POSITION_LEADER (1)
    /// comes first, then higher LV first.
    /// </summary>
    public List<MemberStruct> GetSortOutLeagueMapByPosition()
    {
        List<MemberStruct> temp = new List<MemberStruct>(LeagueMap.Values);
        menberComparerByPosition temp_menberComparer = new menberComparerByPosition();
        temp.Sort(temp_menberComparer);

        return temp;
    }

    public Dictionary<string, MemberStruct> ProgressListMap
    {
        get
        {
            return _progressListMap;
        }
    }

    /// <summary>
    /// Removing an absent AID does nothing.
    /// </summary>
    public void SetDeleteMemberFromProgress(string aid)
    {
        ProgressListMap.Remove(aid);
    }

    public MemberStruct[] ProgressListMapToArray()
    {
        MemberStruct[] temp = new List<MemberStruct>(ProgressListMap.Values).ToArray();
        return temp;
    }

    /// <summary>
    /// The old leader is reset to POSITION_NON. The leader's name changes only when the new leader
    /// is in the map.
    /// </summary>
    public void SetReplaceLeaderPosition(string oldLeaderID, string newLeaderID)
    {
        if (LeagueMap.ContainsKey(oldLeaderID))
        {
            LeagueMap[oldLeaderID].SetPosition(MemberStruct.POSITION_NON);
        }

        // The two checks are independent; if both IDs are the same, this second step wins and that
        // member ends as leader.
        if (LeagueMap.ContainsKey(newLeaderID))
        {
            LeagueMap[newLeaderID].SetPosition(MemberStruct.POSITION_LEADER);
            this.LeaderName = LeagueMap[newLeaderID].Name;
        }
    }

    /// <summary>
    /// An AID not in LeagueMap is ignored.
    /// </summary>
    public void SetReplacePostion(string AID, int newPosition)
    {
        if (LeagueMap.ContainsKey(AID))
        {
            LeagueMap[AID].SetPosition(newPosition);
        }
    }

    public int LID
    {
        get;
        private set;
    }

    public string Name
    {
        get;
        private set;
    }

    public string LeaderName
    {
        get;
        private set;
    }

    public int LV
    {
        get;
        private set;
    }

    public int CurrentExp
    {
        get;
        private set;
    }

    public string StartDate
    {
        get;
        private set;
    }

    public int MemberAmount
    {
        get;
        private set;
    }

    public string PublicMessage
    {
        get;
        private set;
    }

    public string PrivateMessage
    {
        get;
        private set;
    }

    public int Status
    {
        get;
        set;
    }

    public Common.Data.CorpsData.MEMBER_TYPE GetStatus()
    {
        if (this.Status == 0)
        {
            return Common.Data.CorpsData.MEMBER_TYPE.MEMBER_YES;
        }
        else if (this.Status == 1)
        {
            return Common.Data.CorpsData.MEMBER_TYPE.MEMBER_NOT_YET;
        }

        // Any value other than 0 or 1, negatives included, maps to MEMBER_PROGRESS.
        return Common.Data.CorpsData.MEMBER_TYPE.MEMBER_PROGRESS;
    }

    public void SetMemberAmount(int newAmount)
    {
        MemberAmount=newAmount;
    }

    public bool IsFull()
    {
        // MemberLimit is read from the level table on each call, so UpgradeLv changes the result
        // without touching MemberAmount.
        if(MemberLimit==MemberAmount)
        {
            return true;
        }
        return false;
    }

    public int UpgradeCost
    {
        get
        {
            // When the lookup for LV + 1 returns null the cost is 0.
            if (SBSettings.CorpsLevel[this.LV + 1] == null) return 0;
            return SBSettings.CorpsLevel[this.LV + 1].UpGraadeCost;
        }
    }

    public int MemberLimit
    {
        get
        {
            // This and the limits below read the current level's row directly, so LV must have an
            // entry in SBSettings.CorpsLevel.
            return SBSettings.CorpsLevel[this.LV].MemberLimit;
        }
    }

    public int LeaderLimit
    {
        get
        {
            return SBSettings.CorpsLevel[this.LV].LeaderAmount;
        }
    }

    public int LeaderSecLimit
    {
        get
        {
            return SBSettings.CorpsLevel[this.LV].LeaderSecAmount;
        }
    }

    public int AdvancedLimit
    {
        get
        {
            return SBSettings.CorpsLevel[this.LV].AdvancedAmount;
        }
    }

    public int BasicLimit
    {
        get
        {
            return SBSettings.CorpsLevel[this.LV].BasicAmount;
        }
    }

    public int GetTotalManagerAmountLimit
    {
        get
        {
            // The leader count is left out and only second-leader, advanced and basic slots are
            // summed; e.g. limits 1, 2 and 5 give 8.
            return BasicLimit + AdvancedLimit + LeaderSecLimit;
        }
    }

    public List<MemberStruct> GetManagerDataByPosition(int nPositionID)
    {
        List<MemberStruct> list = new List<MemberStruct>();

        // Uses the unsorted snapshot, so the result follows dictionary enumeration order.
        foreach (MemberStruct v in this.LeagueMapToArray())
        {
            if (v.Position == nPositionID)
            {
                list.Add(v);
            }
        }

        return list;
    }

    public int TotalAbility
    {
        get;
        private set;
    }

    public int LeagueMoney
    {
        get;
        private set;
    }

    public void SetCostLeagueMoney(int money)
    {
        // Replaces the stored balance with the given value rather than subtracting from it.
        this.LeagueMoney = money;
    }
   
    public void SetLeagueMessage(string message,Crops_Input_Type type)
    {
        // An empty message is swapped for a default text from SBSettings.CorpsDefinition before
        // storing; any other Crops_Input_Type leaves both messages unchanged.
        if (type == Crops_Input_Type.Crops_Message_Public)
        {
            if (message == string.Empty)
            {
                message = SBSettings.CorpsDefinition[70063].StrName;
            }

            this.PublicMessage = message;
        }
        else if (type == Crops_Input_Type.Crops_Message_Private)
        {
            if (message == string.Empty)
            {
                message = SBSettings.CorpsDefinition[70062].StrName;
            }

            this.PrivateMessage = message;
        }
    }

    public void SetData(Json datas)
    {
        // Reads a fixed positional array: 0 id, 1 name, 2 leader name, 3 level, 4 exp, 5 money, 6
        // start date, 7 member count, 8 status, 9 public and 10 private message; empty messages
        // get the same defaults as SetLeagueMessage.
        this.LID = datas[0].IntValue;
        this.Name = datas[1].StringValue;
        this.LeaderName = datas[2].StringValue;
        this.LV = datas[3].IntValue;
        this.CurrentExp = datas[4].IntValue;
        this.LeagueMoney = datas[5].IntValue;
        this.StartDate = datas[6].StringValue;
        this.MemberAmount = datas[7].IntValue;
        this.Status = datas[8].IntValue;


        string temp = datas[9].StringValue;
        if (temp == string.Empty)
        {
            temp = SBSettings.CorpsDefinition[70063].StrName;
        }
        this.PublicMessage = temp;

        temp = datas[10].StringValue;
        if (temp == string.Empty)
        {
            temp = SBSettings.CorpsDefinition[70062].StrName;
        }

        this.PrivateMessage = temp;
    }

    public IEnumerator SetMemberData(Json datas, int lvDatas = 0)
    {
        // Clearing first makes each call fully replace the roster; like the other loaders, nothing
        // happens until the iterator is enumerated.
        LeagueMap.Clear();

        // A non-zero lvDatas overwrites LV, which shifts every level-based limit.
        if (lvDatas != 0)
        {
            LV = lvDatas;
        }

        foreach (Json v in datas)
        {
            // The user's own row is not parsed; the existing OwnMemberStruct object is added
            // instead, so the roster and OwnDatas share one instance and this row's values do not
            // refresh it.
            if (v[0].StringValue == Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.AID)
            {
                AddMember(Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct);
                continue;
            }

            MemberStruct mStruct = new MemberStruct();
            mStruct.SetData(v);

            AddMember(mStruct);
        }

        // Counts the roster after AddMember has skipped repeats; e.g. five rows with one AID
        // repeated give 4.
        this.MemberAmount = LeagueMapToArray().Length;

        yield break;
    }

    public IEnumerator SetProgressMemberData(Json datas)
    {
        ProgressListMap.Clear();

        foreach (Json v in datas)
        {
            MemberStruct mStruct = new MemberStruct();
            mStruct.SetData(v);
            // Unlike AddMember, Dictionary.Add here throws ArgumentException on a repeated AID.
            this.ProgressListMap.Add(mStruct.AID, mStruct);
        }
        yield break;
    }

    public void ModifyNews(string news)
    {
        this.PublicMessage = news;
    }

    public void AddMember(MemberStruct mStruct)
    {
        // A member whose AID is already present is ignored, keeping the first object.
        if (LeagueMap.ContainsKey(mStruct.AID))
        {
            return;
        }
        LeagueMap.Add(mStruct.AID, mStruct);
    }

    public void RemoveMember(MemberStruct mStruct)
    {
        if (LeagueMap.ContainsKey(mStruct.AID))
        {
            LeagueMap.Remove(mStruct.AID);
        }
    }
    
    public class menberComparer : IComparer<MemberStruct>
    {
        /// <summary>
        /// Orders online before offline, then ascending Position, then ascending DonateTotal; e.g.
        /// two online members at position 3 with totals 50 and 20 put the 20 first.
        /// </summary>
        public int Compare(MemberStruct x, MemberStruct y)
        {
            int result = 0;
            if (x.OnLine == y.OnLine) 
            {
                result = 0;
            } 
            else if (x.OnLine)  
            {
                result = -1;
            }
            else 
            {
                result = 1;
            }
            
            if (0 != result)
            {
                return result;
            }

            result = SortListing(x.Position, y.Position);
            if (0 != result)
            {
                return result;
            }

            return SortListing(x.DonateTotal, y.DonateTotal);
        }

        private int SortListing(int a, int b)
        {
            if (a > b)
            {
                return 1;
            }
            else if (a == b)
            {
                return 0;
            }

            return -1;
        }
    }

    public class menberComparerByPosition : IComparer<MemberStruct>
    {
        /// <summary>
        /// Ascending Position, then descending LV; equal position and level tie, and List.Sort is
        /// not stable, so tied members may come out in any order.
        /// </summary>
        public int Compare(MemberStruct x, MemberStruct y)
        {
            int result = 0;
            result = SortListing(x.Position, y.Position);
            if (0 != result)
            {
                return result;
            }

            if (x.LV > y.LV)
            {
                return -1;
            }
            else if (x.LV==y.LV)
            {
                return 0;
            }

            return 1;
        }

        private int SortListing(int a,int b)
        {
            if (a > b)
            {
                return 1;
            }
            else if (a == b)
            {
                return 0;
            }

            return -1;
        }
    }

    

}


/// <summary>
/// One corps member parsed from a positional array; the permission properties read the
/// SBSettings.CorpsAuthority row for Position on every access.
/// </summary>
public class MemberStruct
{
    /// <summary>
    /// Smaller numbers sort first in the position comparers, so leaders head the list and
    /// POSITION_NON members come last.
    /// </summary>
    public static int POSITION_LEADER = 1;
    public static int POSITION_LEADERSEC = 2;
    public static int POSITION_ADVANCED = 3;
    public static int POSITION_BASIC = 4;
    public static int POSITION_NON = 6;

	public MemberStruct()
	{
	}

    public string AID
    {
        get;
        private set;
    }

    public string Name
    {
        get;
        private set;
    }

    public int LV
    {
        get;
        private set;
    }

    public int Ability
    {
        get;
        private set;
    }

    public int DonateTotal
    {
        get;
        private set;
    }

    public int DonateWeek
    {
        get;
        private set;
    }

    public int DonateDay
    {
        get;
        private set;
    }

    public int Time
    {
        get;
        private set;
    }

    public bool OnLine
    {
        get
        {
            // Time 0 means online; any other value is read as seconds by GetOnlineStatus.
            return this.Time == 0;
        }
    }

    public string Message
    {
        get;
        private set;
    }

    public int Position
    {
        get;
        private set;
    }

    public int PID
    {
        get;
        private set;
    }

    public void SetPosition(int nPosition)
    {
        this.Position = nPosition;
    }

    public void SetData(Json datas)
    {
        // Array order differs from assignment order: position is index 4, weekly donation 5, total
        // 6, time 7, message 8, daily donation 9 and PID 10.
        this.AID = datas[0].StringValue;
        this.Name = datas[1].StringValue;
        this.LV = datas[2].IntValue;
        this.Ability = datas[3].IntValue;
        this.DonateWeek = datas[5].IntValue;
        this.DonateTotal = datas[6].IntValue;
        this.Time = datas[7].IntValue;

        string temp = datas[8].StringValue;
        if (temp == string.Empty)
        {
            temp = SBSettings.CorpsDefinition[70059].StrName;
        }
        this.Message = temp;

        this.Position = datas[4].IntValue;
        this.PID = datas[10].IntValue;
        this.DonateDay = datas[9].IntValue;
    }

    public void SetMemberMessage(string message)
    {
        if (message == string.Empty)
        {
            message = SBSettings.CorpsDefinition[70059].StrName;
        }

        this.Message = message;
    }

    public string GetOnlineStatus()
    {
        if (OnLine)
        {
            return Common.Settings.SBSettings.CorpsDefinition[70050].StrName;
        }
        else
        {
            // Seconds become whole hours, then days rounded up; e.g. 90000 gives 25 hours, 1 day
            // with 1 hour left, so 2 days, while 86399 gives 23 hours and 1 day, and 3599 gives 0
            // days.
            int hour = this.Time / 3600;
            int day = hour / 24;
            int remain = hour % 24;

            if (remain > 0)
            {
                day++;
            }
            return StringExtension.ExCombineString(Common.Settings.SBSettings.CorpsDefinition[70067].StrName, day.ToString());
        }
    }

    public string PositionName
    {
        get
        {
            // Positions without an authority entry show "-" instead of a name.
            return SBSettings.CorpsAuthority.ContainsPosition(this.Position) ? SBSettings.CorpsDefinition[SBSettings.CorpsAuthority[this.Position].NameID].StrName : "-";
        }
    }

    public int Power
    {
        get
        {
            // This and the permissions below index CorpsAuthority without the ContainsPosition
            // check used by PositionName, so Position must have an entry.
            return SBSettings.CorpsAuthority[this.Position].Power;
        }
    }

    public bool CanUpgrade
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanUpgrade;
        }
    }

    public bool CanPost
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanPost;
        }
    }

    public bool CanPostPrivate
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanPostPrivate;
        }
    }

    public bool CanApply
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanApply;
        }
    }

    public bool CanAppointedCommander
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanAppointedCommander;
        }
    }

    public int CanAppoint
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanAppoint;
        }
    }

    public int CanRelease
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanRelease;
        }
    }

    public bool CanReplaceCommander
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanReplaceCommander;
        }
    }

    public int CanFire
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanFire;
        }
    }

    public bool CanDissolve
    {
        get
        {
            return SBSettings.CorpsAuthority[this.Position].CanDissolve;
        }
    }
}

public class CorpsDonateStruct
{
    public enum EnumRewardStatus
    {
        NOT_ACHIEVE = 0,
        GOT_ALREDY = 1,
        CAN_GET = 2,
    }

    /// <summary>
    /// SetData does not change this observer; its value is set elsewhere.
    /// </summary>
    public ValueObserver<EnumRewardStatus> RewardStatus = new ValueObserver<EnumRewardStatus>();

    private DonateRankItem[] _rankList;

    public CorpsDonateStruct()
    {
        this.SelfDonate = 0;
        this.SelfRank = 0;
        // UpdateTime keeps this date until SetData receives a "t" field.
        this.UpdateTime = new DateTime(1911, 1, 1);
    }

    public int SelfDonate
    {
        get;
        private set;
    }

    public int SelfRank
    {
        get;
        private set;
    }

    public DateTime UpdateTime
    {
        get;
        private set;
    }

    public DonateRankItem[] RankList
    {
        get { return this._rankList; }
    }

    public void SetSelfDonate(int donate)
    {
        this.SelfDonate = donate;
    }

    public void SetData(int len, Json data)
    {
        DateTime current = DateTime.UtcNow;
        if (data["t"] != null) 
        {
            // "t" is an offset in seconds added to the current UTC time; e.g. t = 3600 gives one
            // hour from now.
            this.UpdateTime = current.Add(new TimeSpan(0, 0, data["t"].IntValue));
        }
        

        // The rank array is built only on the first call; later calls reuse it and a different len
        // is not applied to its size.
        if (_rankList == null)
        {
            _rankList = new DonateRankItem[len];
            for (int i = 0; i < len; i++)
            {
                _rankList[i] = new DonateRankItem();
            }
        }

        if (data["list"] != null)
        {
            for (int i = 0; i < len; i++)
            {
                // List entries are read from index 1, so slot i holds list[i + 1]; a missing entry
                // passes null and resets that item's Rank to -1.
                _rankList[i].SetData(data["list"][i + 1]);

                // SelfRank and SelfDonate come from list entry 2, that is slot 1; with len of 1 or
                // less this branch never runs and the previous values stay.
                if (i == 1)
                {
                    if (data["list"][i + 1] != null)
                    {
                        this.SelfRank = data["list"][i + 1][0].IntValue;
                        this.SelfDonate = data["list"][i + 1][2].IntValue;
                    }
                    else
                    {
                        this.SelfRank = 0;
                        this.SelfDonate = 0;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                // Without a list every item's Rank becomes -1 and SelfDonate is reset, while
                // SelfRank keeps its previous value.
                _rankList[i].SetData();
            }
            this.SelfDonate = 0;
        }
    }

}

public class DonateRankItem
{
    public int Donate;
    public int Gap;
    public int Rank = -1;
    public string Name = string.Empty;

    public DonateRankItem()
    {
    }

    public void SetData(Json data = null)
    {
        if (data == null)
        {
            // Only Rank is reset; Name, Donate and Gap keep their previous values.
            Rank = -1;
            return;
        }

        data.IsArray = true;
        this.Rank = data[0].IntValue;
        this.Name = data[1].StringValue;
        this.Donate = data[2].IntValue;
        this.Gap = data[3].IntValue;
    }
}

public class DonatePersonalStruct
{
    public class DonateContributeStruct
    {
        public int Condition;
        public int Donate;


        public DonateContributeStruct(int condition, int donate)
        {
            this.Condition = condition;
            this.Donate = donate;
        }
    }

    public int Total;
    public float Percent;
    public CorpsDonatePage.DonateDay Day;
    private Dictionary<int, DonateContributeStruct> _donate = new Dictionary<int, DonateContributeStruct>();


    /// <summary>
    /// Seeding types 1 to 5 with zero makes the Donate map always hold those five keys.
    /// </summary>
    public DonatePersonalStruct(CorpsDonatePage.DonateDay day)
    {
        this.Day = day;
        SetDonate(1, 0);
        SetDonate(2, 0);
        SetDonate(3, 0);
        SetDonate(4, 0);
        SetDonate(5, 0);
    }

    public Dictionary<int, DonateContributeStruct> Donate
    {
        get { return _donate; }
    }

    public void SetDonate(Json data)
    {
        this.Percent = data["p"].FloatValue;

        // Total is rebuilt as the sum of amount times each type's Contribute; e.g. amounts 2 and 1
        // for types 1 and 2 with Contribute 10 and 30 give 50. Without an "id" field Total stays 0
        // and the per-type entries keep their old values.
        this.Total = 0;

        if (data["id"] != null)
        {
            for (int i = 1; i < 6; i++)
            {
                int value = data["id"][i] == null ? 0 : data["id"][i].IntValue;
                SetDonate(i, value);
                this.Total += value * SBSettings.CorpsDonate[i].Contribute;
            }
        }
        
    }

    public void SetDonate(int type, int amount)
    {
        // A type missing from SBSettings.CorpsDonate stores a contribution of 0; existing entries
        // are updated in place, so references held elsewhere see the change.
        int cVal = SBSettings.CorpsDonate[type] == null ? 0 : amount * SBSettings.CorpsDonate[type].Contribute;
        if (!_donate.ContainsKey(type))
        {
            _donate.Add(type, new DonateContributeStruct(amount, cVal));
        }
        else
        {
            _donate[type].Condition = amount;
            _donate[type].Donate = cVal;
        }
    }
    
}
