namespace Common.Settings.Tables
{
    /// <summary>
    /// 有關資料庫的文字
    /// </summary>
    public class StringMallTable : TableBase<StringMallTable.Row>
    {
        /// <summary>
        /// Each row holds one mall text keyed by id.
        /// </summary>
        public class Row : TableRowBase
        {
            /// <summary>
            /// 編號
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            /// <summary>
            /// 顯示的字串.
            /// 字串中能用的語法如下:
            /// Image                     <img src="" />
            /// User-Defined Link. <a href="" target="">
            /// Bold. <b>Bold text</b>
            /// Italic. <i>Italic text</i>
            /// Underline. <u>Underline text</u>
            /// Strikethrough. <s>Strikethrough text</s>
            /// Better Reference. <judgelink highlight=true>@username</judgelink>
            /// Table. <table border=1px cellpadding=2><tr><td>Cell 1:1</td><td>Cell 1:2</td></tr></table>
            /// </summary>
            public string Msg
            {
                get { return _data["msg"].StringValue; }
            }
        }
    }
}
