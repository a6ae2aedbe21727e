namespace Common.Settings.Tables
{
    /// <summary>
    /// multi language text.
    /// </summary>
    public class StringTable : TableBase<StringTable.Row>
    {
        public class Row : TableRowBase
        {
            /// <summary>
            /// Most other tables resolve their name and description ids to text through this table.
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            /// <summary>
            /// 顯示的字串.
            /// 字串中能用的語法如下:
            /// Image           <img src="" />
            /// User-Defined Link. <a href="" target="">
            /// Bold. <b>Bold text</b>
            /// Italic. <i>Italic text</i>
            /// Underline. <u>Underline text</u>
            /// Strikethrough. <s>Strikethrough text</s>
            /// </summary>
            public string Msg
            {
                get { return _data["msg"].StringValue; }
            }
        }
    }
}
