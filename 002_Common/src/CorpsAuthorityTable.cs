/*
 * Holds corps position rows keyed by position number. GetLength gives the number of entries, and
 * ContainsPosition tests whether a position key exists. Each Row lists a power value, a name
 * string id and that position's permissions. Most permissions are booleans, but CanAppoint,
 * CanRelease and CanFire are integers.
 */
using UnityEngine;

public class CorpsAuthorityTable : TableBase<CorpsAuthorityTable.Row>
{
    public CorpsAuthorityTable()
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

    /// <summary>
    /// 是否存含此職位
    /// </summary>
    /// <returns>true:存在此職位, false:不存在此職位</returns>
    public bool ContainsPosition(int position)
    {
        // Uses the int key directly, so position 3 matches the entry keyed 3.
        return _data.ContainsKey(position);
    }

    #region Table的Row
    public class Row : TableRowBase
    {
        public Row()
        {
        }

        public int Power
        {
            get
            {
                // Read from "power"; comparing positions by it is left to callers.
                return _data["power"].IntValue;
            }
        }

        public int NameID
        {
            get
            {
                return _data["nameId"].IntValue;
            }
        }

        public bool CanPost
        {
            get
            {
                // Permission flags are read with BoolValue and no default for a missing column.
                return _data["canPost"].BoolValue;
            }
        }

        public bool CanPostPrivate
        {
            get
            {
                return _data["canPostPrivate"].BoolValue;
            }
        }

        public bool CanUpgrade
        {
            get
            {
                return _data["canUpgrade"].BoolValue;
            }
        }

        public bool CanApply
        {
            get
            {
                return _data["canApply"].BoolValue;
            }
        }

        public bool CanAppointedCommander
        {
            get
            {
                return _data["canAppointedCommander"].BoolValue;
            }
        }

        public int CanAppoint
        {
            get
            {
                // Returned as int, not bool, like CanRelease and CanFire, unlike the neighbouring
                // permission flags.
                return _data["canAppoint"].IntValue;
            }
        }

        public int CanRelease
        {
            get
            {
                return _data["canRelease"].IntValue;
            }
        }

        public bool CanReplaceCommander
        {
            get
            {
                return _data["canReplaceCommander"].BoolValue;
            }
        }

        public int CanFire
        {
            get
            {
                return _data["canFire"].IntValue;
            }
        }

        public bool CanDissolve
        {
            get
            {
                return _data["canDissolve"].BoolValue;
            }
        }

    }
    #endregion
}
