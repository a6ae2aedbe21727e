/*
 * Reads conversation rows whose speaker, place and story fields are numbered columns. Each getter
 * builds its key by appending the index, e.g. index 2 reads "name_2".
 */
using UnityEngine;
using Engine.Utility;

namespace Common.Settings.Tables
{
    public class ConversationTable : TableBase<ConversationTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public int GetNameId(int index)
            {
                return _data["name_" + index].IntValue;
            }

            public int GetPlaceId(int index)
            {
                return _data["place_" + index].IntValue;
            }

            public string GetStory(int index)
            {
                // A null entry gives null instead of a story. Otherwise the id is resolved to text
                // through SBSettings.StringStory on every call.
                Json storyId = _data["story_" + index];
                if (storyId != null)
                {
                    return SBSettings.StringStory[storyId.IntValue].Story;
                }
                else
                    return null;
            }

        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public ConversationTable()
        {
        }
        #endregion
    }
}
