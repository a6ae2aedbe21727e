/*
 * Exposes rows of a roster table. Each row stores a card id plus asset paths, a country and a
 * team. The displayed name and story are not stored in the row; they are looked up from
 * SBSettings.StringPlayers by that card id each time they are read. Count reports how many entries
 * the table's data object holds.
 */
using UnityEngine;
using Common.Players;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 製作名冊設定檔管理
    /// </summary>
    public class CreateTable : TableBase<CreateTable.Row>
    {
        /// <summary>
        /// 取得陣列長度
        /// </summary>
        public int Count
        {
            get { return _data.Count; }
        }

        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public int CardId
            {
                // The card id is read from the "name" column, and both Name and Story depend on
                // it, so a wrong value there changes both texts.
                get { return _data["name"].IntValue; }
            }

            public string Name
            {
                // Resolved on every read rather than stored, so it reflects whichever player
                // string table SBSettings currently holds.
                get { return SBSettings.StringPlayers.GetName(CardId); }
            }

            public string CharPath
            {
                get { return _data["char_path"].StringValue; }
            }

            public string Story
            {
                get { return SBSettings.StringPlayers.GetStory(CardId); }
            }

            public string IconPath
            {
                get { return _data["icon_path"].StringValue; }
            }

            public string MainPicPath
            {
                get { return _data["main_pic_path"].StringValue; }
            }

            public string OptionPath
            {
                get { return _data["option_path"].StringValue; }
            }
            public int Country
            {
                get { return _data["country"].IntValue;}
            }

            public int Team
            {
                get { return _data["team"].IntValue; }
            }

            public string NamePath
            {
                get { return _data["name_path"].StringValue; }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public CreateTable()
        {
        }
        #endregion
    }
}
