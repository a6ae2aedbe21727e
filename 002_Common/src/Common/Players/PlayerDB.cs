/*
 * Extends the settings-backed card with one owned player's saved record, a Json array kept in _db
 * and read by fixed indexes. Status is at 1, enhancement bonuses at 2 to 5, field at 10, exp,
 * level and born at 11 to 13, expectation at 16, evolution base at 18 and potential at 22. The
 * four ability properties combine growth points from the inherited TotalUgradePoints with the
 * potential and status multipliers, the enhancement bonus and the config value. Static helpers
 * read the same layout straight from Datas.PlayerData.AllPlayers by player id, and StarterPost
 * asks the current team for this card's position to pick a label.
 */
using Engine;
using Engine.Datas;
using Common.Players.Enums;
using Common.Data;
using Engine.Utility;

namespace Common.Players
{
    using Settings = Common.Settings.SBSettings;
    public class PlayerDB : PlayerBase
    {
        Json _db;
        string _playerId;

        /// <summary>
        /// Expects db[1] to hold the player id string at [0] and the record array at [1], whose
        /// first element is the config id passed to the base constructor.
        /// </summary>
        public PlayerDB(Json db):base(db[1][1][0].IntValue)
        {
            Json param = db[1];
            _playerId = param[0].StringValue;
            _db = param[1];
        }

        /// <summary>
        /// Takes the id separately and the record array directly, so here data[0] is the config id.
        /// </summary>
        public PlayerDB(string playerId, Json data):base(data[0].IntValue)
        {
            _playerId = playerId;
            _db = data;
        }

        public override void AddToResource()
        {
            // Registers this card with the shared player data, which the base class refuses to do.
            Datas.PlayerData.AddPlayer(this);
        }

        public Json DBData
        {
            get { return _db; }
        }

        #region Property

        public override string PlayerId
        {
            get { return _playerId; }
        }

        public override int StatusId
        {
            get { return _db[1].IntValue; }
            // Writes into the held record, so later reads of StatusId, and every ability that
            // applies StatusValue, see the new status.
            set { _db[1] = value; }
        }

        public int EnhanceContact
        {
	        get { return _db[2].IntValue; }
        }
        
	    public override int Contact
	    {
	        get
	        {
	            // Ability = (growth points × potential multiplier × contact ratio + enhancement +
	            // config contact) × status multiplier, truncated to int. Example: 100 points,
	            // multiplier 1.2 and ratio 0.5 give 60; enhancement 10 and config 30 raise that to
	            // 100; a status multiplier of 1.1 gives 110.
	            double value = (TotalUgradePoints() * GetGrowMultiplier(PotentialId) * ContactRatio) + EnhanceContact + ConfigContact;
	            double ratio = 0;

	            return (int)((value + ratio) * StatusValue(StatusId)) + EquipExtraContact;
	        }
	    }

        public int EnhancePower
        {
            get { return _db[3].IntValue; }
        }

	    public override int Power
	    {
	        get
	        {
	            // Same formula as Contact, using the power ratio, power enhancement and configured
	            // power.
	            double value = (TotalUgradePoints() * GetGrowMultiplier(PotentialId) * PowerRatio) + EnhancePower + ConfigPower;
	            double ratio = 0;

	            return (int)((value + ratio) * StatusValue(StatusId)) + EquipExtraPower;
	        }
	    }

        public int EnhanceAgility
        {
            get { return _db[4].IntValue; }
        }

	    public override int Agility
	    {
	        get
	        {
	            // Same formula as Contact, using the agility ratio, agility enhancement and
	            // configured agility.
	            double value = (TotalUgradePoints() * GetGrowMultiplier(PotentialId) * AgilityRatio) + EnhanceAgility + ConfigAgility;
	            double ratio = 0;

	            return (int)((value + ratio) * StatusValue(StatusId)) + EquipExtraAgility;
	        }
	    }

        public int EnhanceMental
        {
            get { return _db[5].IntValue; }
        }
        
	    public override int Mental
	    {
	        get
	        {
	            // Same formula as Contact, using the mental ratio, mental enhancement and
	            // configured mental.
	            double value = (TotalUgradePoints() * GetGrowMultiplier(PotentialId) * MentalRatio) + EnhanceMental + ConfigMental;
	            double ratio = 0;

	            return (int)((value + ratio) * StatusValue(StatusId)) + EquipExtraMental;
	        }
	    }

	    /// <summary>
	    /// 額外增加的接觸能力值
	    /// </summary>
	    public int EquipExtraContact { get { return 0; } }

	    /// <summary>
	    /// 額外增加的力量能力值
	    /// </summary>
	    public int EquipExtraPower { get { return 0; } }

	    /// <summary>
	    /// 額外增加的敏捷能力值
	    /// </summary>
	    public int EquipExtraAgility { get { return 0; } }

	    /// <summary>
	    /// 額外增加的精神能力值
	    /// </summary>
	    public int EquipExtraMental { get { return 0; } }

	    /// <summary>
	    /// 額外增加的總體能力值
	    /// </summary>
	    public int EquipExtraTotalAbility { get { return 0; } }

        /// <summary>
        /// 場位置(0球台,1練球場,2教練室)
        /// </summary>
        public int FieldIndex
        {
            get { return _db[10].IntValue; }
        }

        /// <summary>
        /// 場位置(0球台,1練球場,2教練室)
        /// </summary>
        public FieldType Field
        {
            get { return (FieldType)FieldIndex; }
        }

        /// <summary>
        /// 經驗值
        /// </summary>
        public override int Exp
        {
            get { return _db[11].IntValue; }
        }

        /// <summary>
        /// 等級
        /// </summary>
        public override int Level
        {
            get { return _db[12].IntValue; }
        }

        /// <summary>
        /// 轉生次數
        /// </summary>
        public override int Born
        {
            get { return _db[13].IntValue; }
        }

        public override int ExpectId
        {
            get { return _db[16].IntValue; }
            set { _db[16] = value; }
        }

        /// <summary>
        /// 可進化ID
        /// </summary>
        public int EvolutionBase
        {
            get { return _db[18].IntValue; }
        }

        /// <summary>
        /// 成長率
        /// </summary>
        public override int PotentialId
        {
            // A missing potential entry counts as 0, which GetGrowMultiplier turns into a neutral
            // multiplier of 1.
            get { return _db[22] == null ? 0 : _db[22].IntValue; }
        }
        #endregion


        #region Static Method

        /// <summary>
        /// 取得卡牌的國家類型 ID
        /// </summary>
        public static int GetCampId(string id)
        {
            // AllPlayers is keyed by player id and holds records in the same layout as _db, so
            // element 0 is the config id that reaches the settings row.
            int configId = Datas.PlayerData.AllPlayers[id][0].IntValue;

            return Settings.Players[configId].CampId;
        }

        /// <summary>
        /// 取得卡牌星等
        /// </summary>
        public static int GetStar(string id)
        {
            int configId = Datas.PlayerData.AllPlayers[id][0].IntValue;

            return Settings.Players[configId].Star;
        }

        /// <summary>
        /// 卡片目前等級
        /// </summary>
        public static int GetLevel(string id)
        {
            // Level and born come straight from record elements 12 and 13 without building a
            // PlayerDB.
            return Datas.PlayerData.AllPlayers[id][12].IntValue;
        }

        /// <summary>
        /// 卡片目前階級
        /// </summary>
        public static int GetBorn(string id)
        {
            return Datas.PlayerData.AllPlayers[id][13].IntValue;
        }

        /// <summary>
        /// 卡片名稱
        /// </summary>
        public static string GetName(string id)
        {
            int configId = Datas.PlayerData.AllPlayers[id][0].IntValue;
            int nameId = Settings.Players[configId].NameId;

            return Settings.StringPlayers[nameId].Name;
        }

        /// <summary>
        /// 卡片目前潛力
        /// </summary>
        public static int GetPotential(string id)
        {
            // Same null-to-0 rule as the PotentialId property.
            return Datas.PlayerData.AllPlayers[id][22] == null ? 0 : Datas.PlayerData.AllPlayers[id][22].IntValue;
        }

        /// <summary>
        /// 卡片目前位置(投手,野手,肥料,轉生)
        /// </summary>
        public static int GetType(string id)
        {
            int configId = Datas.PlayerData.AllPlayers[id][0].IntValue;

            return Settings.Players[configId].TypeId;
        }

        /// <summary>
        /// 提供強化降給予的經驗值
        /// </summary>
        public static int GetEnhanceExp(string id)
        {
            int configId = Datas.PlayerData.AllPlayers[id][0].IntValue;

            return Settings.Players[configId].EnhanceExp;
        }

        #endregion Static Method

        /// <summary>
        /// 先發字樣
        /// </summary>
        public string StarterPost
        {
            get
            {
                int teamNum = Datas.PlayerData.CurrectTeamNum;

                // Fielder slots are checked first; a card found among fielders gets string entry
                // 42070 plus its index minus one, so index 1 reads entry 42070.
                int fieldersIdx = Datas.PlayerData.GetFieldersIndexByPlayerId(teamNum, PlayerId);
                if (fieldersIdx != -1)
                {
                    return (Settings.String[42070 + fieldersIdx - 1].Msg);
                }

                int pitchersIdx = Datas.PlayerData.GetPitchersIndexByPlayerId(teamNum, PlayerId);
                if (pitchersIdx != -1)
                {
                    // Pitcher indexes fall into three bands, 0–3, 4–6 and 7–8, each with its own
                    // string entry; indexes outside these bands fall through to the empty result.
                    switch (pitchersIdx)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return (Settings.String[42079].Msg);
                        case 4:
                        case 5:
                        case 6:
                            return (Settings.String[42080].Msg);
                        case 7:
                        case 8:
                            return (Settings.String[42081].Msg);
                        default:
                            break;
                    }
                }

                // A card in neither lineup gets an empty string, which SetStarterMask treats as a
                // request to hide the mask.
                return string.Empty;
            }
        }
    }
}
