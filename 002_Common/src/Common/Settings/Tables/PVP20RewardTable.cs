/*
 * Reads rewards for a 20-match PVP challenge. Each row pairs the number of matches needed, from
 * "times", with a reward id. GetLength returns how many entries the table data holds.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 20場PVP挑戰獎勵設定檔管理
    /// </summary>
    public class PVP20RewardTable : TableBase<PVP20RewardTable.Row>
    {
        public PVP20RewardTable(){}

        /// <summary>
        /// 取得資料總筆數
        /// </summary>
        /// <returns>總筆數</returns>
        public int GetLength()
        {
            int length = _data.Count;
            return length;
        }

        /// <summary>
        /// 20場PVP挑戰獎勵 Row
        /// </summary>
        public class Row : TableRowBase
        {
            public int Times //挑戰獎勵需求次數
            {
                get { return _data["times"].IntValue; }
            }

            public int RewardId
            {
                get { return _data["reward_id"].IntValue; }
            }
        }
    }
}
