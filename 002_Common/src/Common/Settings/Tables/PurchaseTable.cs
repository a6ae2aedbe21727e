/*
 * Maps store product ids to rows of a purchase price table. GetIDByProductId scans the row keys
 * and compares each row's ProductId, with spaces stripped, against the given id. Row accessors
 * read Json columns. Name, description and bonus description indexes resolve through
 * SBSettings.String, and each gives an empty string when its optional column is absent.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 購買對應金額表
    /// </summary>
    public class PurchaseTable : TableBase<PurchaseTable.Row>
    {
        public int GetIDByProductId(string productId)
        {
            // Keys come back as strings and are converted to int to index the table; a non-numeric
            // key makes Convert.ToInt32 throw.
            string[] bData = _data.Keys;
            if (bData != null)
            {
                for (int i = 0; i < bData.Length; i++)
                {
                    int key = System.Convert.ToInt32(bData[i]);
                    // The first match in Keys order wins, so a duplicated product id resolves to
                    // the earlier key. The comparison is case-sensitive, and the argument itself
                    // is not stripped of spaces.
                    if (this[key].ProductId.Equals(productId))
                    {
                        return key;
                    }
                }
            }

            // Returned when no row matches or Keys is null.
            return -1;
        }

        public class Row : TableRowBase
        {
            public int Id
            {
                get { return _data["id"].IntValue; }
            }
            public string ProductId
            {
                // All spaces are removed from the stored value, so "gem 100" compares as "gem100".
                get { return _data["product_id"].StringValue.Replace(" ", string.Empty); }
            }
            public string Name
            {
                get
                {
                    // Name, Description, BonusDescription and IconName all treat their column as
                    // optional.
                    if (_data.ContainsKey("name"))
                    {
                        return SBSettings.String[_data["name"].IntValue].Msg;
                    }

                    return string.Empty;
                }
            }
            public int Price
            {
                get { return _data["price"].IntValue; }
            }
            public string Description
            {
                get
                {
                    if (_data.ContainsKey("description"))
                    {
                        return SBSettings.String[_data["description"].IntValue].Msg;
                    }

                    return string.Empty;
                }
            }
            public string BonusDescription
            {
                get
                {
                    if (_data.ContainsKey("bonus_description"))
                    {
                        return SBSettings.String[_data["bonus_description"].IntValue].Msg;
                    }

                    return string.Empty;
                }
            }
            public string IconName
            {
                get
                {
                    if (_data.ContainsKey("icon_name"))
                    {
                        return _data["icon_name"].StringValue;
                    }

                    return string.Empty;
                }
            }
            public int Type
            {
                get { return _data["type"].IntValue; }
            }
        }
    }
}
