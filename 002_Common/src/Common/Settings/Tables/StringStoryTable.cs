/*
 * Holds city story text; each row reads its story column as a string.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 城池劇情表
    /// </summary>
    public class StringStoryTable : TableBase<StringStoryTable.Row>
    {
        public class Row : TableRowBase
        {
            public string Story
            {
                get { return _data["story"].StringValue; }
            }
        }
    }
}
