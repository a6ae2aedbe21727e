/*
 * Reads each sound row's id, asset path and type from Json.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// BGM、SE表
    /// </summary>
    public class SoundTable : TableBase<SoundTable.Row>
    {
        public class Row : TableRowBase
        {
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            public string Path
            {
                get
                {
                    if (_data.ContainsKey("path"))
                    {
                        return _data["path"].StringValue;
                    }

                    // A row with no path column gives an empty string.
                    return string.Empty;
                }
            }

            public int Type
            {
                get
                {
                    if (_data.ContainsKey("type"))
                    {
                        return _data["type"].IntValue;
                    }

                    // A row with no type column reports type 1.
                    return 1;
                }
            }
        }
    }
}
