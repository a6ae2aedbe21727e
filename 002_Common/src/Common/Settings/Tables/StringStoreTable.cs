/*
 * Holds store strings; each row's text comes from its msg column.
 */
namespace Common.Settings.Tables
{
	/// <summary>
	/// 有關商店的文字
	/// </summary>
	public class StringStoreTable : TableBase<StringStoreTable.Row>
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
