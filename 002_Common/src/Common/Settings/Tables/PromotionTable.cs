/*
 * Row accessors for a limited-time shop table, each reading one column of the row's _data Json.
 * Numbered slots build their key from the code argument, and an absent key gives a fallback value.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 限時商店概念 | 商城限時 - 單次購買商品對應表
    /// </summary>
    public class PromotionTable : TableBase<PromotionTable.Row>
    {
        public class Row : TableRowBase
        {
            public string Name
            {
                // The name column holds an index into SBSettings.String; the shown text is that
                // entry's Msg.
                get { return SBSettings.String[(int)_data["name"]].Msg; }
            }
            public int Price
            {
                get { return _data["gold"].IntValue; }
            }
            public string UpTime
            {
                get { return _data["up"].StringValue; }
            }
            public string DownTime
            {
                get { return _data["down"].StringValue; }
            }
            public string PicName
            {
                get { return _data["pic"].StringValue; }
            }
            public int Item(int code) 
            {
                // Code 2 reads items_2; Quantity and Limit build quantity_2 and limit_2 the same
                // way.
                if (_data.ContainsKey("items_" + code))
                {
                    return _data["items_" + code].IntValue;
                }

                // An absent items_ key gives -1, whereas Quantity and Limit give 0 for an absent
                // slot.
                return -1;
            }
            public int Quantity(int code) 
            {
                if (_data.ContainsKey("quantity_" + code))
                {
                    return _data["quantity_" + code].IntValue;
                }

                return 0;
            }
            public int Limit(int code)
            {
                if (_data.ContainsKey("limit_" + code))
                {
                    return _data["limit_" + code].IntValue;
                }

                return 0;
            }
        }
    }
}
