/*
 * Row accessors for sign-in rewards, with one reward id per day column.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 簽到獎勵
    /// </summary>
    public class SubSignInRewardTable : TableBase<SubSignInRewardTable.Row>
    {
        public class Row : TableRowBase
        {
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            public int DayRewardID(int day)
            {
                // Day 7 reads day_7.
                if (_data.ContainsKey("day_" + day.ToString()))
                {
                    return _data["day_" + day.ToString()].IntValue;
                }
                // A missing day column gives 0.
                return 0;
            }
        }
    }
}
