namespace Common.Settings.Tables
{
    /// <summary>
    /// 技能的字典表
    /// </summary>
    public class StringSkillTable : TableBase<StringSkillTable.Row>
    {
        /// <summary>
        /// Const 21 + skill order gives the required level, e.g. order 2 reads const 23. If that is
        /// above playerBorn, string 96 with {1} set to the level is added in front of the story. An
        /// unknown skill gives an empty string.
        /// </summary>
        public string GetDescription(int skillID, int skillOeder, int playerBorn)
        {
            string story = string.Empty;

            if (this[skillID] != null)
            {
                story = this[skillID].Story;
                int levelLimit = SBSettings.Const[21 + skillOeder].Value.IntValue;
                if (levelLimit > playerBorn)
                {
                    string strRequier = SBSettings.String[96].Msg;
                    story = strRequier.Replace("{1}", levelLimit.ToString()) + story;
                }
            }

            return story;
        }

        public class Row : TableRowBase
        {
            /// <summary>
            /// Id
            /// </summary>
            public int Id
            {
                // Missing columns give 0 or an empty string instead of throwing.
                get { return _data["id"] != null ? _data["id"].IntValue : 0; }
            }

            /// <summary>
            /// Name
            /// </summary>
            public string Name
            {
                get { return _data["name"] != null ? _data["name"].StringValue : string.Empty; }
            }

            /// <summary>
            /// 文案.
            /// 字串中能用的語法如下:
            /// Image           <img src="" />
            /// User-Defined Link. <a href="" target="">
            /// Bold. <b>Bold text</b>
            /// Italic. <i>Italic text</i>
            /// Underline. <u>Underline text</u>
            /// Strikethrough. <s>Strikethrough text</s>
            /// Better Reference. <judgelink highlight=true>@username</judgelink>
            /// Table. <table border=1px cellpadding=2><tr><td>Cell 1:1</td><td>Cell 1:2</td></tr></table>
            /// </summary>
            public string Story
            {
                get { return _data["story"] != null ? _data["story"].StringValue : string.Empty; }
            }

            /// <summary>
            /// 等級補足文案.
            /// 字串中能用的語法如下:
            /// Image           <img src="" />
            /// User-Defined Link. <a href="" target="">
            /// Bold. <b>Bold text</b>
            /// Italic. <i>Italic text</i>
            /// Underline. <u>Underline text</u>
            /// Strikethrough. <s>Strikethrough text</s>
            /// Better Reference. <judgelink highlight=true>@username</judgelink>
            /// Table. <table border=1px cellpadding=2><tr><td>Cell 1:1</td><td>Cell 1:2</td></tr></table>
            /// </summary>
            public string Story2
            {
                get { return _data["story2"] != null ? _data["story2"].StringValue : string.Empty; }
            }
        }
    }
}
