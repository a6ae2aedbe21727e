/*
 * Holds stage map strings; each row's text is read from its msg column.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 闖關場景地圖字串表
    /// </summary>
    public class StringStageTable : TableBase<StringStageTable.Row>
    {
        public class Row : TableRowBase
        {
            public string Msg
            {
                get { return _data["msg"].StringValue; }
            }
        }
    }
}
