/*
 * Reads tutorial rows: a step count, plus optional per-step columns for the adviser's line
 * (talk_idN) and a tutorial UI name (pic_urlN). The has methods test whether a step's column
 * exists, and the getters return its value or an empty string. Adviser lines are String table
 * messages, and two message ids are formatted with current user data.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 新手教學步驟表
    /// </summary>
    public class TutorialTable : TableBase<TutorialTable.Row>
    {
        public class Row : TableRowBase
        {
            /// <summary>
            /// 教學步驟數
            /// </summary>
            public int TotalSteps
            {
                get { return _data["total_steps"].IntValue; }
            }

            public bool hasAdviserTakling(int index)
            {
                bool hasTalk = false;
                // Keys have no separator, so index 3 checks talk_id3.
                string key = "talk_id" + index;

                if (_data.ContainsKey(key))
                {
                    hasTalk = true;
                }

                return hasTalk;
            }

            /// <summary>
            /// 彼得的教導台詞
            /// </summary>
            public string GetAdviserString(int index)
            {
                string key = "talk_id" + index;

                if (_data.ContainsKey(key))
                {
                    int idx = _data[key].IntValue;
                    // The column holds a String table id, which adviserStr turns into text.
                    return adviserStr(idx);
                }

                return string.Empty;
            }

            private string adviserStr(int id)
            {
                if (id == 30002)
                {
                    // Message 30002 gets, as its placeholder, the name of the adviser selected by
                    // UserData.Assistant.
                    return string.Format(SBSettings.String[id].Msg, SBSettings.Adviser[Common.Data.Datas.UserData.Assistant].Name);
                }
                else if (id == 30306)
                {
                    // Message 30306 gets the name of a PlayerBase built from the user's captain
                    // id.
                    Common.Players.PlayerBase bPlayer = new Common.Players.PlayerBase(Common.Data.Datas.UserData.Captain);
                    return string.Format(SBSettings.String[id].Msg, bPlayer.Name);
                }

                // All other ids are returned without formatting.
                return SBSettings.String[id].Msg;
            }

            /// <summary>
            /// 檢查步驟是否有教導的介面
            /// </summary>
            public bool hasTutorialUI(int index)
            {
                bool hasUI = false;
                string key = "pic_url" + index;
                if (_data.ContainsKey(key))
                {
                    hasUI = true;
                }

                return hasUI;
            }

            public string GetTutorialUiName(int index)
            {
                // Index 2 reads pic_url2.
                string key = "pic_url" + index;

                if (_data.ContainsKey(key))
                {
                    return _data[key].StringValue;
                }

                return string.Empty;
            }
        }
    }
}
