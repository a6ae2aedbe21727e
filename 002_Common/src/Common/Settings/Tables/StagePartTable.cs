/*
 * Row accessors for stage part events, some with computed values. Type folds values above 83 into
 * 1. The optional name and card columns give -1 when absent. Content resolves through
 * SBSettings.StringStage. SoulCondition builds the condition text for soul slots 1 to 3 from the
 * String table.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 闖關 | 城池事件表
    /// </summary>
    public class StagePartTable : TableBase<StagePartTable.Row>
    {
        public class Row : TableRowBase
        {
            /// <summary>
            /// 主鍵
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            /// <summary>
            /// 類別
            /// </summary>
            public int Type
            {
                // Any stored type above 83 reads as 1: type 90 gives 1, while type 83 stays 83.
                get { return _data["type"].IntValue > 83 ? 1 : _data["type"].IntValue; }
            }

            /// <summary>
            /// 名稱
            /// </summary>
            public int NameId
            {
                get
                {
                    // -1 marks a missing name column.
                    return _data.ContainsKey("name") ? _data["name"].IntValue : -1;
                }
            }

            /// <summary>
            /// 數量
            /// </summary>
            public int Count
            {
                get { return _data["count"].IntValue; }
            }

            /// <summary>
            /// 行動力
            /// </summary>
            public int Actions
            {
                get { return _data["actions"].IntValue; }
            }

            /// <summary>
            /// 命中數
            /// </summary>
            public int FightBall
            {
                get { return _data["fightball"].IntValue; }
            }

            /// <summary>
            /// 命中數
            /// </summary>
            public int Card
            {
                // Like NameId, Card returns -1 when its column is absent.
                get { return _data.ContainsKey("card") ? _data["card"].IntValue : -1; }
            }

            /// <summary>
            /// 隊伍編號
            /// </summary>
            public int TeamId
            {
                get { return _data["team"].IntValue; }
            }

            /// <summary>
            /// 內容/對話
            /// </summary>
            public string Content
            {
                get
                {
                    // Missing content gives an empty string instead of a StringStage lookup.
                    return _data.ContainsKey("content") ? SBSettings.StringStage[_data["content"].IntValue].Msg : string.Empty;
                }
            }

            /// <summary>
            /// 異魂條件說明
            /// 
            /// Soul Type 			說明                   備註
            /// 1					命中N次                 這個不特別說明
            /// 2					K下且未取分             K 前面可選某一次規則的前發球， 
        	///                                             不塞0，有效數字不管都有K下，連賽參數2 必需塞
            /// 3					單球發球N分            單球發球複分 
            /// 4					單球得N分               單球上局也無得分
            /// 5					N球未失分               前面規則可選上下局，不塞0，有效數字不管都是上下局
            ///                                             但是如果是下一個規則更動前面的語句是 “連續得N局” 
            ///                                             連賽次數請同時把兩個規則的參數2一併塞入， 
            ///                                             連上下局不作區分    
            /// 6					總分兩位數               同時符合總分個位數等於小數點第一位數
            /// 7					次發不失N球           上下局分開計，既使間隔也是,0為連賽  
        	/// 8					N球得N分               每局都要符合，不是兩局總合即完成 
            /// 9					N分以上得N分         上下局累計 
        	/// 10					N球以下未失分
            ///  
            /// </summary>
            public string SoulCondition(int index)
            {
                // Only indexes 1 to 3 are valid; 0, negatives and 4 or more yield an empty string.
                if (index <= 0 || index > 3)
                {
                    return string.Empty;
                }

                if (index == 1) //命中N次
                {
                    // Slot 1 always returns the fixed message String[18200] and never reads the
                    // star1 columns.
                    return SBSettings.String[18200].Msg;
                }

                //E:異魂名稱， F:異魂達成值｜異魂達成連賽， G:參數
                //條件例句 "{0}{1}{2}"

                int star = _data["star" + index].IntValue; //異魂名稱
                // Columns are named per slot; index 2 reads star2, star2_param1 and star2_param2.
                int param1 = _data["star" + index + "_param1"].IntValue; //異魂達成值｜異魂達成連賽
                int param2 = _data["star" + index + "_param2"].IntValue; //參數

                // For star 16, param1 is a 1-based offset into strings starting at 320. A param1
                // of 3 fills the first placeholder with String[322], and param2 fills the second.
                if (star == 16)
                {
                    return string.Format(SBSettings.String[18200 + star].Msg, SBSettings.String[320 + param1 - 1].Msg, param2);
                }

                // Other stars pick their format at 18200 + star and fill the two placeholders with
                // param1 and param2; star 5 uses String[18205].
                return string.Format(SBSettings.String[18200 + star].Msg, param1, param2);
            }
        }
    }
}
