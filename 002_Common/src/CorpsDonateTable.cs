/*
 * Lists corps donation options. Each row gives a cost, a contribution amount, a limit and a string
 * id, and GetLength returns the entry count.
 */
using UnityEngine;

public class CorpsDonateTable : TableBase<CorpsDonateTable.Row>
{
    public CorpsDonateTable()
    {

    }

    /// <summary>
    /// 取得資料總筆數
    /// </summary>
    /// <returns>總筆數</returns>
    public int GetLength()
    {
        int length = _data.Count;
        return length;
    }

    #region Table的Row
    public class Row : TableRowBase
    {
        public Row()
        {
        }

        public int Cost
        {
            get
            {
                // Cost is read from the "units" column.
                return _data["units"].IntValue;
            }
        }

        public int Contribute
        {
            get
            {
                return _data["contribute"].IntValue;
            }
        }

        public int Limit
        {
            get
            {
                return _data["limit"].IntValue;
            }
        }

        public int StringID
        {
            get
            {
                // StringID comes from the "donate" column.
                return _data["donate"].IntValue;
            }
        }
    }
    #endregion
}
