/*
 * Chooses the server list URL for the running app version. ServerListUrl walks the rows in Keys
 * order and returns the URL of the first row whose app_ver equals Config.Version. It falls back to
 * Config.ServerListPath when the table is unset, empty or has no match.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 地區版本
    /// </summary>
    public class VersionPositionTable : TableBase<VersionPositionTable.Row>
    {
		public string ServerListUrl
		{
            get
            {
                if (_data != null)
                {
                    string[] bData = _data.Keys;
                    if (bData != null)
                    {
                        for (int i = 0; i < bData.Length; i++)
                        {
                            int key = System.Convert.ToInt32(bData[i]);

                            // This is an exact string match, so a row with "1.2" does not match
                            // version "1.2.0".
                            if (this[key].AppVer.Equals(Config.Version))
                            {
                                return this[key].ServerListUrl;
                            }
                        }
                    }
                }

                // Also reached when _data is null, so the property can be read before the table
                // loads.
                return Config.ServerListPath;
			}
		}

        public class Row : TableRowBase
        {
            /// <summary>
            /// Id
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            public string AppVer
            {
                get { return _data["app_ver"].StringValue; }
            }

            public string ServerListUrl
            {
                get { return _data["server_list_url"].StringValue; }
            }
        }
    }
}
