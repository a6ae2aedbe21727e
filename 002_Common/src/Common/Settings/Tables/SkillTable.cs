namespace Common.Settings.Tables
{
    /// <summary>
    /// 技能 對應特殊行為
    /// </summary>
    public class SkillTable : TableBase<SkillTable.Row>
    {
        /// <summary>
        /// Describes a skill's triggering conditions and effect as numeric codes for the battle
        /// logic to read.
        /// </summary>
        public class Row : TableRowBase
        {
            /// <summary>
            /// Skill Id is a global disticted identity. Must UNIQUE or CRASH!!
            /// 技能ID
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            /// <summary>
            /// Holds a string id, not the skill's text.
            /// </summary>
            public int Name
            {
                get { return _data["name"].IntValue; }
            }

            /// <summary>
            /// 0 = ATK 1 = DEF.
            /// </summary>
            public int Role
            {
                get { return _data["role"].IntValue; }
            }

            /// <summary>
            /// 須查看Trigger對應的結果一起評估.
            /// </summary>
            public int Type
            {
                // Read Type together with Trigger; neither alone fixes when a skill fires.
                get { return _data["type"].IntValue; }
            }

            /// <summary>
            /// 用技能的什麼時間點觸發?
            /// </summary>
            public int Trigger
            {
                get { return _data["trigger"].IntValue; }
            }

            /// <summary>
            /// 技能發動結果的類型代號.
            /// </summary>
            public int Action
            {
                get { return _data["action"].IntValue; }
            }

            /// <summary>
            /// 是否為連鎖類技能?
            /// 若是，須配合CONTINUE_PARAM類的欄位一起做判定.
            /// </summary>
            public int ContinueType
            {
                // Only a chain skill uses ContinueParam1.
                get { return _data["continue_type"].IntValue; }
            }

            /// <summary>
            /// 連鎖的起始條件
            /// </summary>
            public int ContinueParam1
            {
                get { return _data["continue_param1"].IntValue; }
            }
        }
    }
}
