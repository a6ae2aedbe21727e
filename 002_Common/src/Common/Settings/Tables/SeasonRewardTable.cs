/*
 * Row accessors for a season settlement reward table, each reading one Json column.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 賽季段位獎勵 | 賽季結算的獎勵對應表
    /// </summary>
    public class SeasonRewardTable : TableBase<SeasonRewardTable.Row>
    {
        public class Row : TableRowBase
        {
            public string Name
            {
                get
                {
                    int idx = _data["name"].IntValue;
                    // A name index of 0 or below yields an empty string, with no String table
                    // lookup.
                    return idx > 0 ? SBSettings.String[idx].Msg : string.Empty;
                }
            }
            public int Type
            {
                get { return _data["type"].IntValue; }
            }
            public int Ladder
            {
                // Ladder, Times and the rank bounds use an explicit Json-to-int cast, while the
                // other fields use IntValue.
                get { return (int)_data["ladder"]; }
            }
            public int Times
            {
                get { return (int)_data["times"]; }
            }
            public int RankMin
            {
                get { return (int)_data["rank_min"]; }
            }
            public int RankMax
            {
                get { return (int)_data["rank_max"]; }
            }
            public int PackageId
            {
                // Returns the package id as is, without expanding it into items.
                get { return _data["items_1"].IntValue; }
            }
            public int Icon
            {
                get { return _data["icon_index"].IntValue; }
            }
        }
    }
}
