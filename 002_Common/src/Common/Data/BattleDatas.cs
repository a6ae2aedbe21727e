/*
 * Holds one battle's result as a raw Json tree and exposes named views into fixed positions of it.
 * SetData stores the tree and a viewer name, and every getter then indexes into Data on each
 * access, so nothing is parsed up front. The nested TeamInfoStruct, ScoreStruct and
 * PlayerRecordStruct each wrap one sub-array of Data[0] and read fields by index. ScoreStruct's
 * win and join checks compare team names with ByWho on the shared Datas.BattleDatas instance
 * rather than on their own parent, so SetData must run on that instance first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using Engine.Utility;
using LinqTools;
using System.Linq;

namespace Common.Data
{
    public class BattleDatas : IGameDatas
    {
        public Json Data { get; private set; }

        public string ByWho { get; private set; }

        public void SetData(Json data, string byWho = null)
        {
            Data = data;
            // With no name given the current user's nickname is used, so ScoreStruct.IsWhoWin and
            // HasWhoJoin answer for that name.
            ByWho = byWho == null ? Datas.UserData.NickName : byWho;
            DebugEx.Log("戰鬥資料:", data.ToString());
        }

        public Json HomeTeamData
        {
            // Data[0][1] is the team block: index 1 is the home side and index 2 the away side,
            // the same layout TeamInfoStruct reads.
            get { return Data[0][1][1]; }
        }

        public Json AwayTeamData
        {
            get { return Data[0][1][2]; }
        }

        public TeamInfoStruct TeamInfoData
        {
            get { return new TeamInfoStruct(Data[0][1]); }
        }

    	public ScoreStruct ScoreData
        {
            get { return new ScoreStruct(Data[0][2][1]); }
        }

        public IEnumerable<Json> GetBattleStepDatas()
        {
            // The step list is at index 5 when the top-level array has exactly six entries and at
            // index 3 for any other length, e.g. a four-entry payload reads Data[3].
            Json step = Data.Count == 6 ? Data[5] : Data[3];

            // Being an iterator, this reads Data only when enumeration starts, so a SetData before
            // then changes which steps come back.
            for (int i = 0; i < step.Count; i++)
                yield return step[i];
      
        }

        public PlayerRecordStruct PlayerRecord
        {
            get { return new PlayerRecordStruct(Data[0][3]); }
        }
    

        public Json StartSkillData
        {
            // Returns the first top-level entry whose element 0 equals 10, or null when none does;
            // StartSkillValueData does the same with 11.
            get { return Data.FirstOrDefault(r => r[0] == 10); }
        }
        public Json StartSkillValueData
        {
            get { return Data.FirstOrDefault(r => r[0] == 11); }
        }

      
        public void Clear()
        {
        }

        public class TeamInfoStruct
        {
            private Json _data;

            public TeamInfoStruct(Json json)
            {
                _data = json;
            }

            public int AwayCaptain
            {
                get { return _data[2][1][1][3].IntValue; }
            }

            public int HomeCaptain
            {
                get { return _data[1][1][1][3].IntValue; }
            }
        }

        public class ScoreStruct
        {
            private Json _data;
            public ScoreStruct(Json json)
            {
                _data = json;
            }

            public bool IsWhoWin
            {
                get
                {
                    // True only when ByWho names the side the result code marks as winner; e.g.
                    // code 2 with AwayName equal to ByWho gives true, and a viewer on neither side
                    // always gets false.
                    string me = Datas.BattleDatas.ByWho;
                    return AwayName == me && IsAwayWin || HomeName == me && IsHomeWin; 
                }
            }

            public bool HasWhoJoin
            {
                get
                {
                    string me = Datas.BattleDatas.ByWho;
                    return AwayName == me || HomeName == me;
                }
            }

            public bool IsAwayWin
            {
                // _data[0] is the result code: 2 marks an away win and 1 a home win, so any other
                // value makes both IsAwayWin and IsHomeWin false.
                get { return _data[0].IntValue == 2; }
            }

            public string AwayName
            {
                get { return _data[2][0].StringValue; }
            }

            public int AwayCaptain
            {
                get { return _data[2][1].IntValue; }
            }

            public Json AwayScore
            {
                get { return _data[4]; }
            }

            public Json AwayRHE
            {
                get { return _data[6]; }
            }

            public bool IsHomeWin
            {
                get { return _data[0].IntValue == 1; }
            }

            public string HomeName
            {
                get { return _data[1][0].StringValue; }
            }

            public int HomeCaptain
            {
                get { return _data[1][1].IntValue; }
            }

            public Json HomeScore
            {
                get { return _data[3]; }
            }

            public Json HomeRHE
            {
                get { return _data[5]; }
            }

            public int WinPitcherId
            {
                get { return _data[7].IntValue; }
            }

            public int LosePitcherId
            {
                get { return _data[8].IntValue; }
            }

            public int SavePitcherId
            {
                get { return _data[9].IntValue; }
            }

            public Json AwayHomerunOrder
            {
                get { return _data[12]; }
            }

            public Json HomeHomerunOrder
            {
                get { return _data[13]; }
            }

            public Json teamAPitcherOrder
            {
                get { return _data[10]; }
            }

            public Json teamBPitcherOrder
            {
                get { return _data[11]; }
            }

            public uint frame
            {
                get {
                    // A score block with fewer than 15 entries yields 99; otherwise element 0 of
                    // entry 14 is cast to uint, and money reads element 1 with the same fallback.
                    if( _data.Count < 15 )
                    {
                        return 99;
                    }

                    return (UInt32)_data[14][0].IntValue;
                }
            }

            public uint money
            {
                get
                {
                    if (_data.Count < 15)
                    {
                        return 99;
                    }

                    return (UInt32)_data[14][1].IntValue;
                }
            }
        }

        public class PlayerRecordStruct
        {
            private Json _data;

            public PlayerRecordStruct(Json data)
            {
                _data = data;
            }

            /// <summary>
            /// Side 1 is home and side 2 away; within a side, entry 1 holds pitcher records and
            /// entry 2 fielder records, each taken at [1].
            /// </summary>
            public Json HomePitcherRecord
            {
                get { return _data[1][1][1]; }
            }

            public Json HomeFielderRecord
            {
                get { return _data[1][2][1]; }
            }

            public Json AwayPitcherRecord
            {
                get { return _data[2][1][1]; }
            }

            public Json AwayFielderRecord
            {
                get { return _data[2][2][1]; }
            }
        }
    }
}
