/*
 * Looks up a card's player name and story. The card id selects a Players row, and that row's
 * NameId keys this table; a missing row here gives an empty string.
 */
namespace Common.Settings.Tables
{
    public class StringPlayersTable : TableBase<StringPlayersTable.Row>
    {
        public string GetName(int cardId)
        {
            int key = SBSettings.Players[cardId].NameId;
            if (this[key] != null)
                return this[key].Name;

            return string.Empty;
        }

        public string GetStory(int cardId)
        {
            int key = SBSettings.Players[cardId].NameId;
            if (this[key] != null)
                return this[key].Story;

            return string.Empty;
        }

        public class Row : TableRowBase
        {
            public int Id
            {
                get { return _data["id"].IntValue; }
            }
            public string Name
            {
                // The player name is stored in the msg column.
                get { return _data["msg"].StringValue; }
            }
            public string Story
            {
                get { return _data["story"].StringValue; }
            }
        }
    }
}
