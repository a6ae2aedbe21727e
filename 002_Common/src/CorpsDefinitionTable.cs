/*
 * Holds corps settings as rows with a name string and one "value" column. The value can be read as
 * an int through Value or as a float through FloatValue. GetLength returns the entry count.
 */
using UnityEngine;

public class CorpsDefinitionTable : TableBase<CorpsDefinitionTable.Row>
{
    public CorpsDefinitionTable()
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

        public int Value
        {
            get
            {
                return _data["value"].IntValue;
            }
        }

        public float FloatValue
        {
            get
            {
                // Same column as Value, so a fractional entry keeps its fraction here.
                return _data["value"].FloatValue;
            }
        }

        public string StrName
        {
            get
            {
                return _data["name"].StringValue;

            }
        }
    }
    #endregion
}
