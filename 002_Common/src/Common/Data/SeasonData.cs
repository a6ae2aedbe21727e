/*
 * Holds the client's season state parsed from server Json replies: the user's own score and entry
 * counts, achievement reward ladders, today's and yesterday's ranklists, the current season game
 * status, five kinds of season record, and a cache of team Json. Most SetData methods check each
 * key before reading it and push results into ValueObserver fields, so observers see each change.
 * Team rows come from GetTeams and are referenced elsewhere by 1-based team numbers, so a team
 * list must be loaded before rows that name teams are parsed. BaseData and GameData also write
 * into the shared Datas.SeasonData instance. Each expiry is kept as an absolute
 * realtimeSinceStartup deadline behind a NextUpdateTime property.
 */
using System;
using LinqTools;
using System.Linq;
using UnityEngine;

using Common.Settings;
using Common.Settings.Tables;
using Common.Players;
using Engine.Utility;

namespace Common.Data
{
    public partial class SeasonData
    {
        /// <summary>
        /// The user's own season counters. SetData also forwards achievement arrays and yesterday's
        /// reward flag through the shared Datas.SeasonData instance, not through a reference to the
        /// enclosing object.
        /// </summary>
        public class BaseData
        {
            /// <summary>
            /// Absolute deadline in realtimeSinceStartup seconds. Starting at 0 means a fresh
            /// object reports NextUpdateTime 0 until a reply sets it.
            /// </summary>
            float _aliveTime = 0f;

            public BaseData()
            {

            }

            ValueObserver<int> _exp = new ValueObserver<int>(0);
            ValueObserver<int> _score = new ValueObserver<int>(0);
            ValueObserver<int> _entryCount = new ValueObserver<int>(0);

            public ValueObserver<int> Exp { get { return _exp; } }
            public ValueObserver<int> Score { get { return _score; } }
            public ValueObserver<int> EntryCount { get { return _entryCount; } }

            public int EntryCountLimit
            {
                get
                {
                    // Falls back to 99 whenever settings are not loaded, so the limit can be read
                    // before the settings tables exist.
                    return Engine.Settings.SettingsManager.IsLoaded ? SBSettings.Const[4511].Value.IntValue : 99;
                }
            }

            /// <summary>
            /// The getter returns the seconds left until _aliveTime, clamped at 0, and the setter
            /// takes seconds from now. Example: setting 30 at realtimeSinceStartup 100 stores 130,
            /// so the getter gives 20 at 110 and 0 at 140. Any negative value stores
            /// float.MaxValue, so the getter stays huge and in practice never reaches 0.
            /// </summary>
            public float NextUpdateTime
            {
                get
                {
                    float gap = _aliveTime - Time.realtimeSinceStartup;
                    return gap < 0f ? 0f : gap;
                }
                set
                {
                    _aliveTime = value >= 0f ? Time.realtimeSinceStartup + value : float.MaxValue;
                }
            }

            /// <summary>
            /// Updates only the fields whose keys are present; missing keys keep their previous
            /// values. "alive" is a number of seconds from now and goes through NextUpdateTime's
            /// setter, so it becomes an absolute deadline.
            /// </summary>
            public void SetData(Json data)
            {
                if (data.ContainsKey("score"))
                {
                    _score.Value = data["score"].IntValue;
                }
                if (data.ContainsKey("count"))
                {
                    _entryCount.Value = data["count"].IntValue;
                }
                if (data.ContainsKey("alive"))
                {
                    NextUpdateTime = data["alive"].IntValue;
                }
                // Either achievement key is enough to trigger the forward. The shared Achieve
                // holder then recomputes its reward flags and its medal counters from the new
                // arrays.
                if (data.ContainsKey("a_times") || data.ContainsKey("a_ladder"))
                {
                    Datas.SeasonData.Achieve.SetData(data["a_times"], data["a_ladder"]);
                }
                if (data.ContainsKey("rank_a"))
                {
                    // Only yesterday's ranklist gets its reward flag from this reply.
                    // RanklistData.SetData sets the same observer from its own "award" key.
                    Datas.SeasonData.YestodayRanklist.HasReward.Value = data["rank_a"].BoolValue;
                }
            }
        }

        /// <summary>
        /// A fixed list of 26 reward ladders. Positions 0..10 form the medal group and positions
        /// 11..25 form the record group. Each item is tied to a base row in the SeasonReward table,
        /// and its ladder steps are read from the rows that follow that base row.
        /// </summary>
        public class AchieveData
        {
            public AchieveData()
            {
                // Position in this array becomes the item's Index and must match the order of the
                // server's a_times and a_ladder arrays. Each value is the base row of that item's
                // ladder in SeasonReward. Changing the order or the count also shifts the 0..10
                // and 11+ split that GetMedalItems, GetRecordItems and GetRecordItem depend on.
                var indexes = new int[] { 2100, 2200, 2300, 1100, 1200, 1300, 1400, 1500, 1700, 1600, 1800, 2400, 2500, 2600, 2700, 2800, 2900, 3000, 3100, 3200, 3300, 3400, 3500, 3600, 3700, 3800 };
                Items = new Item[indexes.Length];
                for (int i = 0, count = indexes.Length; i < count; ++i)
                    Items[i] = new Item(i, indexes[i]);
            }

            private ValueObserver<bool> _hasMedalReward = new ValueObserver<bool>(false);
            private ValueObserver<bool> _hasRecordReward = new ValueObserver<bool>(false);
            private ValueObserver<int> _goldMedalCount = new ValueObserver<int>(0);
            private ValueObserver<int> _silverMedalCount = new ValueObserver<int>(0);
            private ValueObserver<int> _bronzeMedalCount = new ValueObserver<int>(0);

            public Item[] Items { get; private set; }

            public ValueObserver<bool> HasMedalReward { get { return _hasMedalReward; } }
            public ValueObserver<bool> HasRecordReward { get { return _hasRecordReward; } }
            public ValueObserver<int> GoldMedalCount { get { return _goldMedalCount; } }
            public ValueObserver<int> SilverMedalCount { get { return _silverMedalCount; } }
            public ValueObserver<int> BronzeMedalCount { get { return _bronzeMedalCount; } }

            /// <summary>
            /// Copies per-item Times and Ladder from two parallel arrays indexed like Items; a null
            /// array leaves that field unchanged for every item. Afterwards both reward flags are
            /// recomputed over their groups, and the Times of the first three items feed the gold,
            /// silver and bronze counters, in that order.
            /// </summary>
            public void SetData(Json timesData, Json ladderData)
            {
                for (int i = 0, count = Items.Length; i < count; ++i)
                {
                    var item = Items[i];
                    if (timesData != null)
                        item.Times = timesData[i].IntValue;
                    if (ladderData != null)
                        item.Ladder = ladderData[i].IntValue;
                }

                // A flag is true when any item in its group has reached its current ladder
                // threshold, e.g. Times 12 against LadderTimes 10.
                _hasMedalReward.Value = GetMedalItems().Any(item => item.CheckCanGet());
                _hasRecordReward.Value = GetRecordItems().Any(item => item.CheckCanGet());

                _goldMedalCount.Value = Items[0].Times;
                _silverMedalCount.Value = Items[1].Times;
                _bronzeMedalCount.Value = Items[2].Times;
            }

            public Item GetMedalItem(int index)
            {
                return Items[index];
            }

            /// <summary>
            /// Record items start at position 11, so GetRecordItem(0) is Items[11] and
            /// GetRecordItem(14) is Items[25], the last one.
            /// </summary>
            public Item GetRecordItem(int index)
            {
                return Items[11 + index];
            }

            /// <summary>
            /// Yields positions 0 through 10 inclusive, 11 items. This bound and the offset of 11
            /// in GetRecordItem are written separately, so both must change together.
            /// </summary>
            public System.Collections.Generic.IEnumerable<Item> GetMedalItems()
            {
                for (int i = 0; i <= 10; ++i)
                    yield return Items[i];
            }
            public System.Collections.Generic.IEnumerable<Item> GetRecordItems()
            {
                for (int i = 11, count = Items.Length; i < count; ++i)
                    yield return Items[i];
            }


            /// <summary>
            /// One reward ladder. Ladder is the current step and Times the achieved count. Reward
            /// and threshold rows are looked up at the base index plus the step.
            /// </summary>
            public class Item
            {
                private int _settingsBaseIndex;

                public Item(int index, int settingsBaseIndex)
                {
                    Index = index;
                    _settingsBaseIndex = settingsBaseIndex;
                }

                public int Index { get; private set; }


                /// <summary>
                /// Name and Icon come from the base row itself, not from the row for the current
                /// Ladder step.
                /// </summary>
                public string Name { get { return SBSettings.SeasonReward[_settingsBaseIndex].Name; } }
                public int Icon { get { return SBSettings.SeasonReward[_settingsBaseIndex].Icon; } }

                /// <summary>
                /// Reads row base+Ladder, with Ladder capped at 50: base 2100 with Ladder 3 reads
                /// row 2103, and Ladder 70 reads row 2150. A PackageId of 0 or less yields null
                /// rather than an empty array, so callers must check for null.
                /// </summary>
                public IResourceItem[] Rewards
                {
                    get
                    {
                        int id = 0;
                        if (Ladder >= 50)
                        {
                            id = SBSettings.SeasonReward[_settingsBaseIndex + 50].PackageId;
                        }
                        else
                        {
                            id = SBSettings.SeasonReward[_settingsBaseIndex + Ladder].PackageId;
                        }
                        if (id > 0)
                        {
                            return SBResource.GetResoureItemsFromPackage(id);
                        }
                        return null;
                    }
                }

                /// <summary>
                /// The setters are internal; in this file the values come only from
                /// AchieveData.SetData.
                /// </summary>
                public int Ladder { get; internal set; }

                public int Times { get; internal set; }

                /// <summary>
                /// Times needed for the current step. Below 50 it is that step's row Times. From 50
                /// on, it grows linearly from row 49 by row 50's Times for each extra step.
                /// Example: row 49 Times 100 and row 50 Times 10 give (52-49)*10+100 = 130 for
                /// Ladder 52, and 110 for Ladder 50.
                /// </summary>
                public int LadderTimes
                {
                    get
                    {
                        int count = 0;
                        if (Ladder >= 50)
                        {
                            var row1 = SBSettings.SeasonReward[_settingsBaseIndex + 49];
                            var row2 = SBSettings.SeasonReward[_settingsBaseIndex + 50];
                            count = (Ladder - 49) * row2.Times + row1.Times;
                        }
                        else
                        {
                            count = SBSettings.SeasonReward[_settingsBaseIndex + Ladder].Times;
                        }
                        return count;
                    }
                }

                /// <summary>
                /// Compares only against the current step's threshold, so it stays true while Times
                /// is at or above that threshold, until Ladder advances.
                /// </summary>
                public bool CheckCanGet()
                {
                    return Times >= LadderTimes;
                }
            }
        }

        /// <summary>
        /// A paged ranking list. Pages are filled one at a time as replies arrive. It also holds
        /// the user's own row, a refresh deadline and a reward flag. Two separate instances are
        /// kept, for today and for yesterday.
        /// </summary>
        public class RanklistData
        {
            /// <summary>
            /// Deadline handled as in BaseData; 0 means it counts as expired from the start.
            /// </summary>
            float _aliveTime = 0f;
            int _currentPage = 1;

            // 순위표에서 참가보상을 받을 수 있는 여부
            protected ValueObserver<bool> _hasReward = new ValueObserver<bool>(false);

            public RanklistData() { }

            /// <summary>
            /// Sized by the most recent "tp" value. It is null until a reply carries "tp" and is
            /// reallocated, dropping pages already loaded, each time "tp" arrives.
            /// </summary>
            public Page[] Pages { get; protected set; }

            // 가장 마지막에 요청한 페이지 번호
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

            // 순위표에서 참가보상을 받을 수 있는 여부 
            // SetData 함수에서만 갱신됨
            public ValueObserver<bool> HasReward
            {
                get
                {
                    return _hasReward;
                }
            }

            /// <summary>
            /// Rank and score come from the reply's "rank" pair; the name is the local user's
            /// nickname.
            /// </summary>
            public PageRow Me { get; protected set; }

            public float NextUpdateTime
            {
                get
                {
                    float gap = _aliveTime - Time.realtimeSinceStartup;
                    return gap < 0f ? 0f : gap;
                }
                set
                {
                    _aliveTime = value >= 0f ? Time.realtimeSinceStartup + value : float.MaxValue;
                }
            }

            /// <summary>
            /// Order matters here. "tp" must size Pages before a "list" is stored, and "p" is read
            /// without a key check, so each reply needs it. A reply with "p" 3 stores its page in
            /// Pages[2], so Pages must already hold at least 3 entries.
            /// </summary>
            public virtual void SetData(Json data)
            {
                if (data.ContainsKey("tp"))
                {
                    int totalPage = data["tp"].IntValue;
                    Pages = new Page[totalPage];
                }
                if (data.ContainsKey("rank"))
                {
                    this.Me = new PageRow()
                    {
                        Rank = data["rank"][0].IntValue,
                        Name = Datas.UserData.NickName,
                        Score = data["rank"][1].IntValue,
                    };
                }
                if (data.ContainsKey("alive"))
                {
                    this.NextUpdateTime = data["alive"].IntValue;
                }
                if (data.ContainsKey("award"))
                {
                    _hasReward.Value = data["award"].BoolValue;
                }

                CurrentPage = data["p"].IntValue;
                if (data.ContainsKey("list"))
                {
                    var newPage = new Page();
                    newPage.SetData(data["list"]);
                    Pages[CurrentPage - 1] = newPage;
                }
            }

            /// <summary>
            /// Each list entry is a [rank, name, score] triple. SetData replaces every row, and an
            /// empty list yields a zero-length array.
            /// </summary>
            public class Page
            {
                public Page() { }

                public PageRow[] Rows { get; private set; }

                public void SetData(Json data)
                {
                    int count = data.Count;
                    Rows = new PageRow[count];
                    for (int i = 0; i < count; ++i)
                    {
                        Rows[i] = new PageRow()
                        {
                            Rank = data[i][0].IntValue,
                            Name = data[i][1].StringValue,
                            Score = data[i][2].IntValue,
                        };
                    }
                }
            }
            /// <summary>
            /// One row of a ranklist page, also used for the user's own row in Me.
            /// </summary>
            public class PageRow
            {
                public PageRow() { }

                public int Rank { get; set; }
                public string Name { get; set; }
                public int Score { get; set; }
            }
        }

        /// <summary>
        /// Tracks the season's current status step and builds step-specific StatusData from each
        /// reply. It uses the team list, the user's team and the season id kept from earlier
        /// replies.
        /// </summary>
        public class GameData
        {
            public enum StatusStep
            {
                None,
                Sign,       // 시즌1- 시즌 전 등록(3일전), 참가자가 100명 이하인 경우 참가신청, (이후 매칭이 발생한다)
                Composition,    // 시즌2- 경기중에 매칭완료시 ~ 시즌 - 종료에 매칭완료된 팀은 3의 grim을 받아서 이 단계를 진행유지(update 필요)
                SoonGame,       // 시즌3- 시즌 시작전 1일 ~ 경기시작전까지 published:true를 보냄.
                InGame,         // 시즌4- 실제 경기시작 ~ 경기종료 까지
                Playoffs,       // 시즌5- 플레이오프
                Rewards,        // 시즌6- 경기종료 ~ 등록종료 마지막날 경기 시작전 까지.
            }

            /// <summary>
            /// Base class for every step's data. The step comes either from a fixed number or from
            /// the reply's "step".
            /// </summary>
            public class StatusData
            {
                public StatusData(int step)
                {
                    // Any int is cast without a range check; 0 gives StatusStep.None, as in
                    // GameData's initial status.
                    this.Step = (StatusStep)step;
                }
                public StatusData(Json data)
                {
                    this.Step = (StatusStep)data["step"].IntValue;
                }

                public StatusStep Step { get; private set; }
            }
            /// <summary>
            /// Carries no reply data; the step is fixed at 1.
            /// </summary>
            public class Step1Data : StatusData
            {
                public Step1Data() : base(1) { }
            }
            /// <summary>
            /// The step number comes from the reply's "step", and "signup" is read without a key
            /// check.
            /// </summary>
            public class Step2Data : StatusData
            {
                public Step2Data(Json data) : base(data)
                {
                    this.Signup = data["signup"].IntValue;
                }

                public int Signup { get; set; }
            }
            /// <summary>
            /// Carries no reply data; the step is fixed at 3.
            /// </summary>
            public class Step3Data : StatusData
            {
                public Step3Data() : base(3) { }
            }
            public class Step4Data : StatusData
            {
                /// <summary>
                /// Expects "rank" as [rank, wins, losses] and "fighting" as [team number, home
                /// flag, wins, losses]. Team numbers are 1-based into teams, so teams must already
                /// be loaded. aliveTime is GameData's absolute deadline, not a remaining time, so
                /// UpdateTime is a realtimeSinceStartup value. Next and Record stay null when
                /// "next" or "record" is absent.
                /// </summary>
                public Step4Data(Json data, string seasonId, TeamBaseData[] teams, TeamBaseData myTeam, float aliveTime) : base(data)
                {
                    this.Id = seasonId;
                    this.UpdateTime = aliveTime;

                    // 팀 전적
                    this.Me = new GameInfoData()
                    {
                        Team = myTeam,
                        Rank = data["rank"][0].IntValue,
                        WinCount = data["rank"][1].IntValue,
                        LoseCount = data["rank"][2].IntValue,
                    };

                    // 이번 경기 정보
                    this.Fighting = new GameInfoData()
                    {
                        Team = teams[data["fighting"][0].IntValue - 1],
                        IsHome = data["fighting"][1].BoolValue,
                        WinCount = data["fighting"][2].IntValue,
                        LoseCount = data["fighting"][3].IntValue,
                    };

                    // 다음 경기 상대팀 정보
                    if (data.ContainsKey("next"))
                    {
                        this.Next = new GameInfoData()
                        {
                            Team = teams[data["next"][0].IntValue - 1],
                            WinCount = data["next"][1].IntValue,
                            LoseCount = data["next"][2].IntValue,
                        };
                    }

                    // Each record row is [team number, game id, left score, right score, win
                    // flag].
                    if (data.ContainsKey("record"))
                    {
                        var records = new System.Collections.Generic.List<GameInfoData>();
                        foreach (var temp in data["record"])
                        {
                            records.Add(new GameInfoData()
                            {
                                Team = teams[temp[0].IntValue - 1],
                                GameId = temp[1].StringValue,
                                LeftScore = temp[2].IntValue,
                                RightScore = temp[3].IntValue,
                                IsWin = temp[4].BoolValue,
                            });
                        }
                        this.Record = records.ToArray();
                    }
                }

                public string Id { get; private set; }

                public GameInfoData Me { get; private set; }
                public GameInfoData Fighting { get; private set; }
                public GameInfoData Next { get; private set; }
                public GameInfoData[] Record { get; private set; }
                public float UpdateTime { get; private set; }
            }
            public class Step5Data : StatusData
            {
                /// <summary>
                /// Reads rank and fighting like Step4Data, except that "fighting" may be absent and
                /// then Fighting stays null. It then turns "record" into a bracket list and derives
                /// the user's playoff rank from it.
                /// </summary>
                public Step5Data(Json data, string seasonId, TeamBaseData[] teams, TeamBaseData myTeam, float aliveTime) : base(data)
                {
                    this.Id = seasonId;
                    this.UpdateTime = aliveTime;

                    // 팀 전적
                    this.Me = new GameInfoData()
                    {
                        Team = myTeam,
                        Rank = data["rank"][0].IntValue,
                        WinCount = data["rank"][1].IntValue,
                        LoseCount = data["rank"][2].IntValue,
                    };

                    // 이번 경기 정보
                    // 6팀이 신청 진행중인 시즌일때는 fighting 필드가 존재하지 않는다.
                    if (data.ContainsKey("fighting"))
                    {
                        this.Fighting = new GameInfoData()
                        {
                            Team = teams[data["fighting"][0].IntValue - 1],
                            IsHome = data["fighting"][1].BoolValue,
                            WinCount = data["fighting"][2].IntValue,
                            LoseCount = data["fighting"][3].IntValue,
                        };
                    }

                    // 플레이오프 기록 5x5 
                    this.GameType = data["record"].Count;
                    // The rows [team number, playoff wins, win flag] are appended in nesting
                    // order, so a row's list position encodes its bracket slot. Positions 0..7 map
                    // to PlayoffRank 8, 8..11 to 4, 12..13 to 2 and 14 to 1. Consecutive pairs
                    // (0,1), (2,3) and so on are opponents.
                    var records = new System.Collections.Generic.List<GameInfoData>();
                    for (int i = 0, count = data["record"].Count; i < count; ++i)
                    {
                        var json0 = data["record"][i];
                        for (int j = 0, count2 = json0.Count; j < count2; ++j)
                        {
                            var json1 = json0[j];
                            for (int k = 0, count3 = json1.Count; k < count3; ++k)
                            {
                                var json2 = json1[k];
                                var info = new GameInfoData()
                                {
                                    Team = teams[json2[0].IntValue - 1],
                                    PlayoffWinCount = json2[1].IntValue,
                                    IsWin = json2[2].BoolValue,
                                };
                                records.Add(info);
                            }
                        }
                    }

                    // count is fixed before the loop, so entries appended here are not revisited.
                    // Pairs in a round whose next round already has entries get HasResult. In the
                    // latest round (count exactly 8, 12 or 14), a pair with a winner is marked and
                    // that winner is appended with 0 wins as the next round's entry. A pair with
                    // no winner appends null, so later positions stay aligned. Example: with 8
                    // entries where pair (0,1) has a winner and pair (2,3) does not, entries 8 and
                    // 9 become that winner and null, and the list ends with 12 entries.
                    for (int i = 0, count = records.Count; i < count; i += 2)
                    {
                        if ((i < 8 && count > 8) ||
                            (i >= 8 && i < 12 && count > 12))
                        {
                            records[i].HasResult = true;
                            records[i + 1].HasResult = true;
                        }
                        if ((i < 8 && count == 8) ||
                            (i >= 8 && i < 12 && count == 12) ||
                            (i >= 12 && i < 14 && count == 14))
                        {
                            GameInfoData win = records[i].IsWin ? records[i] : records[i + 1].IsWin ? records[i + 1] : null;
                            if (win != null)
                            {
                                records[i].HasResult = true;
                                records[i + 1].HasResult = true;
                                records.Add(new GameInfoData()
                                {
                                    Team = win.Team,
                                    PlayoffWinCount = 0,
                                    IsWin = false,
                                });
                            }
                            else
                            {
                                records.Add(null);
                            }
                        }
                    }

                    // Scans from the end, so the furthest position holding the user's team decides
                    // the rank, e.g. last seen at 9 gives 4. Teams are compared by reference,
                    // which matches because myTeam is taken from the same teams array. Null
                    // placeholders are skipped, and a team that is never found leaves
                    // Me.PlayoffRank at 0.
                    for (int i = records.Count - 1; i >= 0; --i)
                    {
                        if (records[i] != null && records[i].Team == myTeam)
                        {
                            int rank = 0;
                            if (i == 14)
                            {
                                rank = 1;
                            }
                            else if (i >= 12)
                            {
                                rank = 2;
                            }
                            else if (i >= 8)
                            {
                                rank = 4;
                            }
                            else
                            {
                                rank = 8;
                            }

                            if (rank > 0)
                            {
                                Me.PlayoffRank = rank;
                                break;
                            }
                        }
                    }

                    this.Record = records.ToArray();
                }

                public string Id { get; set; }
                public GameInfoData Me;

                /// <summary>
                /// Set to the number of top-level groups in "record".
                /// </summary>
                public int GameType;
                public GameInfoData Fighting;
                public GameInfoData[] Record;
                public float UpdateTime;
            }
            public class Step6Data : StatusData
            {
                /// <summary>
                /// Reads "rank" as [rank, wins, losses] and "playoff" as the playoff rank. myTeam
                /// is the one kept from an earlier reply, because GameData clears the team list at
                /// this step but not _myTeam.
                /// </summary>
                public Step6Data(Json data, TeamBaseData myTeam) : base(data)
                {
                    this.Me = new GameInfoData()
                    {
                        Team = myTeam,
                        Rank = data["rank"][0].IntValue,
                        WinCount = data["rank"][1].IntValue,
                        LoseCount = data["rank"][2].IntValue,
                        PlayoffRank = data["playoff"].IntValue,
                    };
                }

                public string Id { get; private set; }
                public GameInfoData Me { get; private set; }
            }
            /// <summary>
            /// One shape for the rows of every step; each constructor fills only the fields it
            /// needs and leaves the rest at their defaults.
            /// </summary>
            public class GameInfoData
            {
                public GameInfoData() { }

                public string GameId { get; set; }

                public int Level { get; set; }

                public bool IsHome { get; set; }

                public TeamBaseData Team;
                public int WinCount { get; set; }
                public int LoseCount { get; set; }

                public int LeftScore { get; set; }
                public int RightScore { get; set; }

                public bool IsWin { get; set; }

                public bool HasResult { get; set; }

                public int Rank { get; set; }

                /// <summary>
                /// 1:우승, 2:준우승, 4:4강, 8:8강
                /// </summary>
                public int PlayoffRank { get; set; }


                /// <summary>
                /// Playoff wins for a bracket entry; winner entries appended by Step5Data start at
                /// 0.
                /// </summary>
                public int PlayoffWinCount { get; set; }
            }

            /// <summary>
            /// Absolute deadline, also handed to Step4Data and Step5Data as their UpdateTime.
            /// </summary>
            float _aliveTime = 0f;

            public GameData() { }

            /// <summary>
            /// Starts at step 0 (None), so observers have a non-null status before any reply.
            /// </summary>
            private ValueObserver<StatusData> _status = new ValueObserver<StatusData>(new StatusData(0));
            public ValueObserver<StatusData> Status { get { return _status; } }

            /// <summary>
            /// Null until a reply carries "teams", and cleared again at steps 1, 2 and 6;
            /// NeedRequestTeamData reports exactly this.
            /// </summary>
            private TeamBaseData[] _teams = null;
            private TeamBaseData _myTeam = null;
            private string _id;
            public string Id { get { return _id; } }

            public float NextUpdateTime
            {
                get
                {
                    float gap = _aliveTime - Time.realtimeSinceStartup;
                    return gap < 0f ? 0f : gap;
                }
                set
                {
                    _aliveTime = value >= 0f ? Time.realtimeSinceStartup + value : float.MaxValue;
                }
            }

            public bool NeedRequestTeamData { get { return _teams == null; } }

            /// <summary>
            /// Order matters. "teams" and "id" are stored before the switch so that Step4Data and
            /// Step5Data see them. "alive" is applied first, but steps 1 and 6 then override it
            /// with -1, which keeps NextUpdateTime far from 0. "step" is read without a key check,
            /// and a value outside 1..6 leaves Status unchanged.
            /// </summary>
            public void SetData(Json data)
            {
                if (data.ContainsKey("notify"))
                {
                    // The season end notice time goes to a global status, outside this object.
                    AllBuildStatus.SeasonEndNotifyTime = (int)data["notify"];
                }

                if (data.ContainsKey("alive"))
                {
                    this.NextUpdateTime = data["alive"].IntValue;
                }
                if (data.ContainsKey("teams"))
                {
                    _teams = SeasonData.GetTeams(data["teams"]);
                    // First throws when no team's Id equals the user's Id, so the user's team must
                    // be in the list. The same array and team are copied into SeasonRecord so its
                    // record kinds can resolve team numbers.
                    _myTeam = _teams.First(t => t.Id == Datas.UserData.Id);
                    Datas.SeasonData.SeasonRecord._me = _myTeam;
                    Datas.SeasonData.SeasonRecord._teams = _teams;
                }
                if (data.ContainsKey("id"))
                {
                    _id = data["id"].StringValue;
                    // The id is shared with SeasonRecord; step 6 clears only this object's copy.
                    Datas.SeasonData.SeasonRecord._id = _id;
                }

                int step = data["step"].IntValue;
                switch (step)
                {
                    case 1:
                        {
                            _teams = null;
                            this.NextUpdateTime = -1f;
                            _status.Value = new Step1Data();
                        }
                        break;
                    case 2:
                        {
                            _teams = null;
                            _status.Value = new Step2Data(data);
                        }
                        break;
                    case 3:
                        {
                            _status.Value = new Step3Data();
                        }
                        break;
                    case 4:
                        {
                            _status.Value = new Step4Data(data, _id, _teams, _myTeam, _aliveTime);
                        }
                        break;
                    case 5:
                        {
                            _status.Value = new Step5Data(data, _id, _teams, _myTeam, _aliveTime);
                        }
                        break;
                    case 6:
                        {
                            // After this step NeedRequestTeamData is true and Id is null. _myTeam
                            // is kept and passed on to Step6Data.
                            _teams = null;
                            _id = null;
                            this.NextUpdateTime = -1f;
                            _status.Value = new Step6Data(data, _myTeam);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Holds five kinds of season record. Each kind is parsed by its own TypeData subclass,
        /// chosen by the type number passed to SetData, and all kinds share one team list, season
        /// id and user team. Two instances exist, for the current and the previous season, and they
        /// are rotated by MoveSeasonRecordToPrev.
        /// </summary>
        public class RecordData
        {
            /// <summary>
            /// Shared deadline and no-record flag for each record kind. HasNoRecord reflects
            /// whether the record Json was null, and in that case the records parsed earlier stay
            /// in place.
            /// </summary>
            public abstract class TypeData
            {
                protected float _aliveTime = 0f;
                protected ValueObserver<bool> _hasNoRecord = new ValueObserver<bool>(false);

                protected TypeData() { }

                public float NextUpdateTime
                {
                    get
                    {
                        float gap = _aliveTime - Time.realtimeSinceStartup;
                        return gap < 0f ? 0f : gap;
                    }
                    set
                    {
                        _aliveTime = value >= 0f ? Time.realtimeSinceStartup + value : float.MaxValue;
                    }
                }

                public ValueObserver<bool> HasNoRecord
                {
                    get
                    {
                        return _hasNoRecord;
                    }
                }
            }
            public class Type1Data : TypeData
            {
                /// <summary>
                /// Rows are [team number, wins, losses, win score, loss score], with team numbers
                /// 1-based into teams.
                /// </summary>
                private ValueObserver<TeamInfo[]> _record = new ValueObserver<TeamInfo[]>(new TeamInfo[0]);

                public Type1Data() { }

                public ValueObserver<TeamInfo[]> Record { get { return _record; } }

                internal void SetData(Data.SeasonData.TeamBaseData[] teams, float aliveTime, Json recordData)
                {
                    _hasNoRecord.Value = (recordData == null);
                    this.NextUpdateTime = aliveTime;

                    if (recordData != null)
                    {
                        var infos = new System.Collections.Generic.List<TeamInfo>();
                        foreach (var json in recordData)
                        {
                            infos.Add(new TeamInfo()
                            {
                                Team = teams[json[0].IntValue - 1],
                                WinCount = json[1].IntValue,
                                LoseCount = json[2].IntValue,
                                WinScore = json[3].IntValue,
                                LoseScore = json[4].IntValue,
                            });
                        }
                        _record.Value = infos.ToArray();
                    }
                }
            }
            public class Type2Data : TypeData
            {
                private ValueObserver<GameInfo[]> _record = new ValueObserver<GameInfo[]>(new GameInfo[0]);

                public Type2Data() { }

                public ValueObserver<GameInfo[]> Record { get { return _record; } }

                /// <summary>
                /// Each row is [game id, game type, result flag, away team, home team]. Each team
                /// entry is [team number, wins, losses, score].
                /// </summary>
                internal void SetData(Data.SeasonData.TeamBaseData[] teams, Data.SeasonData.TeamBaseData me, float aliveTime, Json recordData)
                {
                    _hasNoRecord.Value = (recordData == null);
                    this.NextUpdateTime = aliveTime;

                    if (recordData != null)
                    {
                        var infos = new System.Collections.Generic.List<GameInfo>();
                        foreach (var json in recordData)
                        {
                            var record = new GameInfo()
                            {
                                GameId = json[0].StringValue,
                                GameType = json[1].IntValue,
                                AwayTeam = new TeamInfo()
                                {
                                    Team = teams[json[3][0].IntValue - 1],
                                    WinCount = json[3][1].IntValue,
                                    LoseCount = json[3][2].IntValue,
                                    Score = json[3][3].IntValue,
                                },
                                HomeTeam = new TeamInfo()
                                {
                                    Team = teams[json[4][0].IntValue - 1],
                                    WinCount = json[4][1].IntValue,
                                    LoseCount = json[4][2].IntValue,
                                    Score = json[4][3].IntValue,
                                }
                            };
                            // A reference comparison, valid because me is taken from the same
                            // teams array.
                            record.IsHome = (record.HomeTeam.Team == me);

                            bool isWin = json[2].BoolValue;
                            // IsWin is true exactly when the result flag equals IsHome. A true
                            // flag while home is a win, a false flag while away is a win, and both
                            // other cases are losses.
                            record.IsWin = (isWin && record.IsHome) || (!isWin && !record.IsHome);

                            infos.Add(record);
                        }
                        _record.Value = infos.ToArray();
                    }
                }
            }
            public class Type3Data : TypeData
            {
                /// <summary>
                /// Set only when a non-null record arrives.
                /// </summary>
                private ValueObserver<TeamInfo> _me = new ValueObserver<TeamInfo>();
                private ValueObserver<TeamInfo[]> _record = new ValueObserver<TeamInfo[]>(new TeamInfo[0]);

                public Type3Data() { }

                public ValueObserver<TeamInfo> Me { get { return _me; } }
                public ValueObserver<TeamInfo[]> Record { get { return _record; } }

                /// <summary>
                /// Applies the same bracket expansion and rank scan as GameData.Step5Data to
                /// TeamInfo rows [team number, playoff wins, win flag]. WinCount holds playoff wins
                /// here, and the position-to-rank mapping is identical.
                /// </summary>
                internal void SetData(Data.SeasonData.TeamBaseData[] teams, Data.SeasonData.TeamBaseData meData, float aliveTime, Json recordData)
                {
                    _hasNoRecord.Value = (recordData == null);
                    this.NextUpdateTime = aliveTime;

                    if (recordData != null)
                    {
                        var myInfo = new TeamInfo()
                        {
                            Team = meData,
                            // playoff에 참가하지 않으면 UI에서 점수를 표시하지 않기 위해 -1로 한다
                            PlayoffRank = -1,
                        };

                        var infos = new System.Collections.Generic.List<TeamInfo>();
                        for (int i = 0, count = recordData.Count; i < count; ++i)
                        {
                            var json0 = recordData[i];
                            for (int j = 0, count2 = json0.Count; j < count2; ++j)
                            {
                                var json1 = json0[j];
                                for (int k = 0, count3 = json1.Count; k < count3; ++k)
                                {
                                    var json2 = json1[k];
                                    var info = new TeamInfo()
                                    {
                                        Team = teams[json2[0].IntValue - 1],
                                        WinCount = json2[1].IntValue,
                                        IsWin = json2[2].BoolValue,
                                    };
                                    infos.Add(info);
                                }
                            }
                        }

                        // Marks finished pairs and appends winners or null placeholders for the
                        // latest round. Example: with 12 entries and pair (8,9) won by entry 9,
                        // entry 9's team is appended at position 12, and pair (10,11) fills
                        // position 13.
                        for (int i = 0, count = infos.Count; i < count; i += 2)
                        {
                            if ((i < 8 && count > 8) ||
                                (i >= 8 && i < 12 && count > 12))
                            {
                                infos[i].HasResult = true;
                                infos[i + 1].HasResult = true;
                            }
                            if ((i < 8 && count == 8) ||
                                (i >= 8 && i < 12 && count == 12) ||
                                (i >= 12 && i < 14 && count == 14))
                            {
                                TeamInfo win = infos[i].IsWin ? infos[i] : infos[i + 1].IsWin ? infos[i + 1] : null;
                                if (win != null)
                                {
                                    infos[i].HasResult = true;
                                    infos[i + 1].HasResult = true;
                                    infos.Add(new TeamInfo()
                                    {
                                        Team = win.Team,
                                        WinCount = 0,
                                        IsWin = false,
                                    });
                                }
                                else
                                {
                                    infos.Add(null);
                                }
                            }
                        }

                        // If the user's team appears nowhere, the -1 set above stays. A last
                        // appearance at 12 or 13 gives 2, and one at 14 gives 1.
                        for (int i = infos.Count - 1; i >= 0; --i)
                        {
                            if (infos[i] != null && infos[i].Team == meData)
                            {
                                int rank = 0;
                                if (i == 14)
                                {
                                    rank = 1;
                                }
                                else if (i >= 12)
                                {
                                    rank = 2;
                                }
                                else if (i >= 8)
                                {
                                    rank = 4;
                                }
                                else
                                {
                                    rank = 8;
                                }

                                if (rank > 0)
                                {
                                    myInfo.PlayoffRank = rank;
                                    break;
                                }
                            }
                        }

                        _record.Value = infos.ToArray();
                        _me.Value = myInfo;
                    }
                }
            }
            /// <summary>
            /// recordData must hold two lists, index 0 for pitcher rows and index 1 for fielder
            /// rows. Each row is a player id followed by numeric values, converted to float in
            /// order. Example: the row [id, 3, 1.5] yields Values {3, 1.5}.
            /// </summary>
            public class Type4Data : TypeData
            {
                private ValueObserver<bool> _inPitcherMode = new ValueObserver<bool>(true);
                private ValueObserver<PlayerInfo[]> _pitchers = new ValueObserver<PlayerInfo[]>(new PlayerInfo[0]);
                private ValueObserver<PlayerInfo[]> _fielders = new ValueObserver<PlayerInfo[]>(new PlayerInfo[0]);

                public Type4Data() { }

                public ValueObserver<bool> InPitcherMode { get { return _inPitcherMode; } }
                public ValueObserver<PlayerInfo[]> Pitchers { get { return _pitchers; } }
                public ValueObserver<PlayerInfo[]> Fielders { get { return _fielders; } }

                internal void SetData(float aliveTime, Json recordData)
                {
                    _hasNoRecord.Value = (recordData == null);
                    this.NextUpdateTime = aliveTime;

                    if (recordData != null)
                    {
                        var pInfos = new System.Collections.Generic.List<PlayerInfo>();
                        var fInfos = new System.Collections.Generic.List<PlayerInfo>();

                        for (int i = 0; i < 2; ++i) // 두개(투수팀, 타자팀)
                        {
                            var teamJson = recordData[i];
                            for (int j = 0, count = teamJson.Count; j < count; ++j)
                            {
                                var json = teamJson[j];
                                string playerId = json[0].StringValue;

                                var values = new System.Collections.Generic.List<float>();
                                for (int k = 1, count2 = json.Count; k < count2; ++k)
                                {
                                    values.Add(json[k].FloatValue);
                                }

                                switch (i)
                                {
                                    case 0:
                                        pInfos.Add(new PlayerInfo()
                                        {
                                            PlayerId = playerId,
                                            Values = values.ToArray(),
                                        });
                                        break;
                                    case 1:
                                        fInfos.Add(new PlayerInfo()
                                        {
                                            PlayerId = playerId,
                                            Values = values.ToArray(),
                                        });
                                        break;
                                }

                            }
                        }

                        _pitchers.Value = pInfos.ToArray();
                        _fielders.Value = fInfos.ToArray();
                    }
                }
            }
            /// <summary>
            /// Rows are [team number, player number, value]. Team id and name are copied out of the
            /// team, and the player name comes from a PlayerBase built from that number.
            /// </summary>
            public class Type5Data : TypeData
            {
                private ValueObserver<RewardInfo[]> _record = new ValueObserver<RewardInfo[]>(new RewardInfo[0]);

                public Type5Data() { }

                public ValueObserver<RewardInfo[]> Record { get { return _record; } }

                internal void SetData(Data.SeasonData.TeamBaseData[] teams, float aliveTime, Json recordData)
                {
                    _hasNoRecord.Value = (recordData == null);
                    this.NextUpdateTime = aliveTime;

                    if (recordData != null)
                    {
                        var infos = new System.Collections.Generic.List<RewardInfo>();
                        foreach (var json in recordData)
                        {
                            infos.Add(new RewardInfo()
                            {
                                TeamId = teams[json[0].IntValue - 1].Id,
                                TeamName = teams[json[0].IntValue - 1].Name,
                                PlayerName = new Players.PlayerBase(json[1].IntValue).Name,
                                Value = json[2].FloatValue,
                            });
                        }
                        _record.Value = infos.ToArray();
                    }
                }
            }

            /// <summary>
            /// Used by record kinds 1 to 3, each of which fills a different subset of these fields.
            /// </summary>
            public class TeamInfo
            {
                public TeamInfo() { }

                public TeamBaseData Team { get; set; }

                public int WinCount { get; set; }
                public int LoseCount { get; set; }
                public int Score { get; set; }
                public int WinScore { get; set; }
                public int LoseScore { get; set; }
                public bool IsWin { get; set; }
                public bool HasResult { get; set; }
                public int PlayoffRank { get; set; }
            }
            public class GameInfo
            {
                public GameInfo() { }

                public string GameId { get; set; }
                public int GameType { get; set; }
                public bool IsWin { get; set; }
                public bool IsHome { get; set; }

                public TeamInfo AwayTeam { get; set; }
                public TeamInfo HomeTeam { get; set; }
            }
            public class PlayerInfo
            {
                public PlayerInfo() { }
                public string PlayerId { get; set; }
                public float[] Values { get; set; }
            }
            public class RewardInfo
            {
                public RewardInfo() { }
                public string TeamId { get; set; }
                public string TeamName { get; set; }
                public string PlayerName { get; set; }
                public float Value { get; set; }
            }

            public RecordData() { }

            /// <summary>
            /// Internal so that GameData can write the season record's team list, id and user team
            /// directly.
            /// </summary>
            internal TeamBaseData[] _teams = null;
            internal string _id;
            internal TeamBaseData _me;

            /// <summary>
            /// Only a "teams" reply or GameData sets _teams, and nothing clears it. Once loaded it
            /// stays false until MoveSeasonRecordToPrev replaces the whole object.
            /// </summary>
            public bool NeedRequestTeamData { get { return _teams == null; } }

            public string Id { get { return _id; } }
            public TeamBaseData Me { get { return _me; } }

            /// <summary>
            /// Each holder is created once and updated in place, so observers attached to it keep
            /// receiving changes.
            /// </summary>
            private Type1Data _type1 = new Type1Data();
            private Type2Data _type2 = new Type2Data();
            private Type3Data _type3 = new Type3Data();
            private Type4Data _type4 = new Type4Data();
            private Type5Data _type5 = new Type5Data();

            public Type1Data Type1 { get { return _type1; } }
            public Type2Data Type2 { get { return _type2; } }
            public Type3Data Type3 { get { return _type3; } }
            public Type4Data Type4 { get { return _type4; } }
            public Type5Data Type5 { get { return _type5; } }

            /// <summary>
            /// type picks the holder; 1 to 5 are handled, and any other value only updates teams
            /// and id. "alive" and "record" are read without key checks. _teams must already be
            /// set, by this reply, an earlier one or GameData, before types 1, 2, 3 and 5 resolve
            /// team numbers.
            /// </summary>
            public void SetData(int type, Json data)
            {
                if (data.ContainsKey("teams"))
                {
                    _teams = SeasonData.GetTeams(data["teams"]);
                    _me = _teams.First(t => t.Id == Datas.UserData.Id);
                }
                if (data.ContainsKey("id"))
                {
                    _id = data["id"].StringValue;
                }

                // Seconds from now; each TypeData turns it into its own deadline through
                // NextUpdateTime.
                float aliveTime = data["alive"].IntValue;
                var record = data["record"];

                switch (type)
                {
                    case 1:
                        _type1.SetData(_teams, aliveTime, record);
                        break;
                    case 2:
                        _type2.SetData(_teams, _me, aliveTime, record);
                        break;
                    case 3:
                        _type3.SetData(_teams, _me, aliveTime, record);
                        break;
                    case 4:
                        _type4.SetData(aliveTime, record);
                        break;
                    case 5:
                        _type5.SetData(_teams, aliveTime, record);
                        break;
                }
            }
        }

        /// <summary>
        /// A plain team row built by GetTeams. It is compared by reference elsewhere, so the same
        /// team taken from two different arrays does not match.
        /// </summary>
        public class TeamBaseData
        {
            public TeamBaseData() { }

            public string Id { get; set; }
            public string Name { get; set; }
            public int Captain { get; set; }
            public int Logo { get; set; }
            public int Exp { get; set; }
            public int Level { get; set; }
        }

        /// <summary>
        /// Caches raw team Json per season and team. Entries are never removed, only replaced.
        /// </summary>
        public class TeamCacheData
        {
            public TeamCacheData() { }

            private System.Collections.Generic.Dictionary<string, Json> _map = new System.Collections.Generic.Dictionary<string, Json>();

            private string GetKey(string seasonId, string teamId)
            {
                return "{1}_{2}".ExCombineString(seasonId, teamId);
            }

            public bool ContainsTeam(string seasonId, string teamId)
            {
                return _map.ContainsKey(GetKey(seasonId, teamId));
            }

            /// <summary>
            /// Replaces any existing entry for the key instead of letting Dictionary.Add throw on a
            /// duplicate.
            /// </summary>
            public void AddTeam(string seasonId, string teamId, Json teamData)
            {
                string key = GetKey(seasonId, teamId);
                if (_map.ContainsKey(key)) _map.Remove(key);
                _map.Add(key, teamData);
            }

            /// <summary>
            /// Returns null on a miss, so calling ContainsTeam first is optional.
            /// </summary>
            public Json GetTeam(string seasonId, string teamId)
            {
                string key = GetKey(seasonId, teamId);
                if (_map.ContainsKey(key))
                {
                    return _map[key];
                }
                return null;
            }
        }

        /// <summary>
        /// Holders are created once here; only the record pair is replaced, by
        /// MoveSeasonRecordToPrev.
        /// </summary>
        private BaseData _base = new BaseData();
        private AchieveData _achieve = new AchieveData();
        private RanklistData _todayRanking = new RanklistData();
        private RanklistData _yestodayRanking = new RanklistData();
        /// <summary>
        /// Starts null, and no code in this class assigns it.
        /// </summary>
        private ValueObserver<RanklistData> _currentRanklist = new ValueObserver<RanklistData>(null);
        private GameData _game = new GameData();

        private RecordData _seasonRecord = new RecordData();
        private RecordData _prevRecord = new RecordData();
        private TeamCacheData _teamCache = new TeamCacheData();


        public BaseData Base { get { return _base; } }
        public AchieveData Achieve { get { return _achieve; } }
        public RanklistData TodayRanklist { get { return _todayRanking; } }
        public RanklistData YestodayRanklist { get { return _yestodayRanking; } }
        public ValueObserver<RanklistData> CurrentRanklist { get { return _currentRanklist; } }
        public GameData Game { get { return _game; } }

        public RecordData SeasonRecord { get { return _seasonRecord; } }
        public RecordData PrevRecord { get { return _prevRecord; } }
        /// <summary>
        /// Unset until assigned from outside. MoveSeasonRecordToPrev does not update it, so it may
        /// still point at the record that has become PrevRecord.
        /// </summary>
        public RecordData CurrentRecord { get; set; }
        public TeamCacheData TeamCache { get { return _teamCache; } }

        /// <summary>
        /// The old previous record is dropped, and the new current record is empty, so its
        /// NeedRequestTeamData stays true until teams arrive. Code still holding the old
        /// SeasonRecord reference now holds the previous record.
        /// </summary>
        public void MoveSeasonRecordToPrev()
        {
            _prevRecord = _seasonRecord;
            _seasonRecord = new RecordData();
        }


        /// <summary>
        /// Rows are [id, name, captain, logo, exp, level]. Order is kept, so team number n in other
        /// replies maps to element n-1. An empty array gives an empty result.
        /// </summary>
        internal static TeamBaseData[] GetTeams(Json teamsData)
        {
            var list = new System.Collections.Generic.List<TeamBaseData>();
            foreach (var json in teamsData)
            {
                var temp = new TeamBaseData()
                {
                    Id = json[0].StringValue,
                    Name = json[1].StringValue,
                    Captain = json[2].IntValue,
                    Logo = json[3].IntValue,
                    Exp = json[4].IntValue,
                    Level = json[5].IntValue,
                };
                list.Add(temp);
            }
            return list.ToArray();
        }
    }
}
