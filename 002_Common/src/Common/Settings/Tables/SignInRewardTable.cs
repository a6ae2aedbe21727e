/*
 * Row accessors for the daily login reward table, reading columns from the row Json.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 每日登入優惠獎勵
    /// </summary>
    public class SignInRewardTable : TableBase<SignInRewardTable.Row>
    {
        public class Row : TableRowBase
        {
            public int Id
            {
                get { return _data["id"].IntValue; }
            }
            public int SubId
            {
                get { return _data["sub_id"].IntValue; }
            }
            /// <summary>
            /// 累計的
            /// </summary>
            public int KeepLoginReward
            {
                // Both reward getters return the stored id as is, without expanding it into
                // resource items.
                get { return _data["items_1"].IntValue; }
            }
            /// <summary>
            /// 今日的
            /// </summary>
            public int TodayLoginReward
            {
                get { return _data["items_2"].IntValue; }
            }
        }
    }
}
