namespace Common.Settings.Tables
{
    /// <summary>
    /// 有關跑馬燈的文字
    /// </summary>
    public class StringBroadcastTable : TableBase<StringBroadcastTable.Row>
    {
        /// <summary>
        /// Each row holds one broadcast text keyed by id.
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
            /// 若特定行需空兩列，可使用\n\n或轉義字元\\n
            /// 以下語法不知道為甚麼無效
            /// User-Defined Link. <a href="" target="">
            /// Bold. <b>Bold text</b>
            /// Italic. <i>Italic text</i>
            /// Underline. <u>Underline text</u>
            /// Strikethrough. <s>Strikethrough text</s>
            /// Better Reference. <judgelink highlight=true>@username</judgelink>
            /// Table. <table border=1px cellpadding=2><tr><td>Cell 1:1</td><td>Cell 1:2</td></tr></table>
            ///<size=20>text</size>
            /// </summary>
            public string Msg
            {
                get { return _data["msg"].StringValue; }
            }
        }
    }
}
