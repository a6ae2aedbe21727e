/*
 * Wraps the player card table. Count and IDs expose the number and string keys of its entries.
 * Each Row reads one card's stored fields: name and camp ids, base attributes, growth ratios,
 * skill and mode ids, picture data and boolean flags. Every getter reads its column directly with
 * no default except SellMoney, which maps a null entry to 0.
 */
using Common.Chip;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 選手設定檔管理
    /// </summary>
    public class PlayersTable : TableBase<PlayersTable.Row>
    {
        /// <summary>
        /// 取得陣列長度(不包含unique)
        /// </summary>
        public int Count
        {
            get { return _data.Count; }
        }
        
        /// <summary>
        /// 取得陣列IDs
        /// </summary>
        public string[] IDs
        {
            // Keys are strings, so callers needing ints must parse them, as EnhanceItemTable and
            // MallTable do with Convert.ToInt32.
            get { return _data.Keys; }
        }

        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public int Id
            {
                get { return _data["id"].IntValue; }
            }
            /// <summary>
            /// 球員ID
            /// </summary>
            public int NameId
            {
                // The "name" column holds a number returned as an id, not display text.
                get { return _data["name"].IntValue; }
            }

            public int OId
            {
                get { return _data["o_id"].IntValue; }
            }
            /// <summary>
            /// 陣營ID
            /// </summary>
            public int CampId
            {
                // Camp id is returned as stored; no camp lookup happens here.
                get { return _data["camp"].IntValue; }
            }

            /// <summary>
            /// 野手&投手Type
            /// </summary>
            public int TypeId
            {
                // The raw "type" number, with no enum cast.
                get { return _data["type"].IntValue; }
            }

            /// <summary>
            /// 強化最大值
            /// </summary>
            public double GradeUp
            {
                // Read as double, unlike the integer attributes below.
                get { return _data["gradeup"].DoubleValue; }

            }

            /// <summary>
            /// G 稀有度
            /// </summary>
            public int Star
            {
                // Star and Quality are separate columns, "star" and "quality", both read as int.
                get { return _data["star"].IntValue; }
            }

           
            /// <summary>
            /// 預設稀有度
            /// </summary>
            public int Quality
            {
                get { return _data["quality"].IntValue; }
            }

            /// <summary>
            /// 可提供強化經驗
            /// </summary>
            public int EnhanceExp
            {
                get { return _data["enhance_exp"].IntValue; }
            }

            /// <summary>
            /// 販賣可得金額 (tf 允許 null 無法賣出)
            /// </summary>
            public int SellMoney
            {
                // Checks for a null entry before IntValue, so an unsellable card returns 0 instead
                // of a member access on null.
                get 
                {
                    //不可賣則為null
                    if (_data["sell_money"] == null)
                        return 0;
                    return _data["sell_money"].IntValue; 
                }
            }

            /// <summary>
            /// 力量
            /// </summary>
            public int Strength
            {
                // Each attribute getter reads the column named after its property in lower case,
                // e.g. Contact reads "contact".
                get { return _data["strength"].IntValue; }
            }

            /// <summary>
            /// 運動神經
            /// </summary>
            public int Contact
            {
                get { return _data["contact"].IntValue; }
            }

            /// <summary>
            /// 精神力
            /// </summary>
            public int Power
            {
                get { return _data["power"].IntValue; }
            }

            /// <summary>
            /// 敏捷度
            /// </summary>
            public int Agility
            {
                get { return _data["agility"].IntValue; }
            }

            /// <summary>
            /// 技巧
            /// </summary>
            public int Mental
            {
                get { return _data["mental"].IntValue; }
            }

            /// <summary>
            /// 運動神經成長係數
            /// </summary>
            public double ContactRatio
            {
                // Growth ratios are doubles read from "<attribute>_ratio" columns.
                get { return _data["contact_ratio"].DoubleValue; }
            }

            /// <summary>
            /// 精神力成長係數
            /// </summary>
            public double PowerRatio
            {
                get { return _data["power_ratio"].DoubleValue; }
            }

            /// <summary>
            /// 敏捷度成長係數
            /// </summary>
            public double AgilityRatio
            {
                get { return _data["agility_ratio"].DoubleValue; }
            }

            /// <summary>
            /// 技巧成長係數
            /// </summary>
            public double MentalRatio
            {
                get { return _data["mental_ratio"].DoubleValue; }
            }

            public int Skill1Id
            {
                // Skill ids come from "skill1" to "skill3", each returned as stored.
                get { return _data["skill1"].IntValue; }
            }

            public int Skill2Id
            {
                get { return _data["skill2"].IntValue; }
            }

            public int Skill3Id
            {
                get { return _data["skill3"].IntValue; }
            }
            /// <summary>
            /// 圖檔名號
            /// </summary>
            public string PicIndex
            {
                // The picture index is a string, while PicVer is an int read from "pic_ver".
                get { return _data["pic_index"].StringValue; }
            }
            /// <summary>
            /// 圖檔版號
            /// </summary>
            public int PicVer
            {
                get { return _data["pic_ver"].IntValue; }
            }

            /// <summary>
            /// 左右撇子
            /// </summary>
            public int Hand
            {
                // Returned as the raw stored number; this class defines no enum for it.
                get { return _data["hand"].IntValue; }
            }

            public int Mode1Id
            {
                // Mode ids are read from "mode1" and "mode2" as plain integers.
                get { return _data["mode1"].IntValue; }
            }

            public int Mode2Id
            {
                get { return _data["mode2"].IntValue; }
            }

            public int Official
            {
                get { return _data["official"].IntValue; }
            }

            public double OfficialValue
            {
                // OfficialValue is a double, kept apart from the integer Official column.
                get { return _data["official_value"].DoubleValue; }
            }

            public bool Release
            {
                // The flag getters from Release to PosGain all read with BoolValue and apply no
                // default.
                get { return _data["release"].BoolValue; }
            }

            public bool Boss
            {
                get { return _data["boss"].BoolValue; }
            }

            public bool Drop
            {
                get { return _data["drop"].BoolValue; }
            }

            public bool Exchange
            {
                get { return _data["exchange"].BoolValue; }
            }

            public int Chip
            {
                // Chip and UniChip read separate integer columns, "chip" and "uni_chip".
                get { return _data["chip"].IntValue; }
            }

            public int UniChip
            {
                get { return _data["uni_chip"].IntValue; }
            }

            public bool ShowAll
            {
                get { return _data["show_all"].BoolValue; }
            }

            public bool PosGain
            {
                get { return _data["pos_gain"].BoolValue; }
            }
        }
        #endregion
        
    }
}
