/*
 * Wraps one row of the players settings table as a card: the constructor looks up the row by
 * config id, and nearly every property reads straight from that row or from string tables keyed by
 * it. Per-card progress members (status, expectation, potential, exp, level, born) are virtual and
 * return fixed defaults here. As a result, growth helpers such as TotalUgradePoints and TotalLevel
 * give base-card values unless a subclass like PlayerDB overrides those members with saved data.
 * Image helpers build a folder path and file name from size, type, camp and PicIndex and pass them
 * to texture loading, and the static PreloadPlayerImage overloads turn ids or Json into cards and
 * load their GREAT images one after another. The resource members render a card through prefabs as
 * an icon, a card or a board.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Engine.Datas;
using Settings = Common.Settings.SBSettings;
using Common.Players.Enums;
using Engine.Utility;

namespace Common.Players
{
    /// <summary>
    /// 牌卡基礎資料
    /// </summary>
    public class PlayerBase : IResourceItem
    {
        /// <summary>
        /// Every card reports a count of 1 and assignments are discarded, so a card always counts
        /// as a single resource item.
        /// </summary>
        public int Count { get { return 1; } set { } }

        /// <summary>
        /// 每個 PlayerBase 都對應 1 個 PlayersTable.Row
        /// </summary>
        public Settings.Tables.PlayersTable.Row SettingsData
        {
            get;
            // The setter is protected, so only this class and its subclasses can replace the row;
            // other code only reads it.
            protected set;
        }

        public PlayerBase(int configID)
        {
            // If the config id is unknown the row stays null, and after the logged error any
            // property that reads SettingsData throws a NullReferenceException when accessed.
            SettingsData = Settings.SBSettings.Players.GetNewRowData(configID);
            if (SettingsData == null)
            {
                DebugEx.LogError("Player Error : 出現未知的球員編號 <", configID, ">");
            }
        }

        /// <summary>
        /// Reads the config id from the nested Json at data[1][0] and defers to the id constructor,
        /// so the same unknown-id handling applies.
        /// </summary>
        public PlayerBase(Json data) :this(data[1][0].IntValue)
        {
        }

        #region Virtual Member

        /// <summary>
        /// ID
        /// </summary>
        public virtual string PlayerId
        {
            get
            {
                // Cards built only from settings have no owned-card identity, so the base returns
                // an empty string; PlayerDB returns its stored player id instead.
                return string.Empty;
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// 卡片 ID
        /// </summary>
        public int CardId
        {
            get { return SettingsData.Id; }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            // Resolves the display name in two steps: the row gives NameId, which then indexes the
            // StringPlayers table.
            get { return Settings.SBSettings.StringPlayers[SettingsData.NameId].Name; }
        }

        /// <summary>
        /// 原始編號
        /// </summary>
        public int CardOldId
        {
            get { return SettingsData.OId; }
        }

        /// <summary>
        /// 國家 ID
        /// </summary>
        public int CampId
        {
            get { return SettingsData.CampId; }
        }

        /// <summary>
        /// 國家類型
        /// </summary>
        public PlayerCamp Camp
        {
            // The raw camp id is cast without a range check, so an id that matches no PlayerCamp
            // member still yields a value, which then falls to the default branches of the camp
            // switches.
            get { return (PlayerCamp)CampId; }
        }

        /// <summary>
        /// 卡片種類 ID
        /// </summary>
        public int TypeId
        {
            get { return SettingsData.TypeId; }
        }

        /// <summary>
        /// 卡片種類
        /// </summary>
        public PlayerType Type
        {
            get { return (PlayerType)TypeId; }
        }

        /// <summary>
        /// 星星數
        /// </summary>
        public int Star
        {
            get { return SettingsData.Star; }
        }

        /// <summary>
        /// 性質品號
        /// </summary>
        public int QualityId
        {
            get { return SettingsData.Quality; }
        }

        /// <summary>
        /// 性質
        /// </summary>
        public PlayerQuality Quality
        {
            get { return (PlayerQuality)QualityId; }
        }

        /// <summary>
        /// 升級係數
        /// </summary>
        public double GradeUp
        {
            get { return SettingsData.GradeUp; }
        }

        /// <summary>
        /// 提供強化經驗
        /// </summary>
        public int EnhanceExp
        {
            get { return SettingsData.EnhanceExp; }
        }

        /// <summary>
        /// 販賣金額
        /// </summary>
        public int SellMoney
        {
            get { return SettingsData.SellMoney; }
        }

        /// <summary>
        /// 接觸係數
        /// </summary>
        public double ContactRatio
        {
            get { return SettingsData.ContactRatio; }
        }

        /// <summary>
        /// 力量係數
        /// </summary>
        public double PowerRatio
        {
            get { return SettingsData.PowerRatio; }
        }

        /// <summary>
        /// 敏捷係數
        /// </summary>
        public double AgilityRatio
        {
            get { return SettingsData.AgilityRatio; }
        }

        /// <summary>
        /// 精神係數
        /// </summary>
        public double MentalRatio
        {
            get { return SettingsData.MentalRatio; }
        }

        /// <summary>
        /// 配置接觸能力
        /// </summary>
        public int ConfigContact
        {
            get { return SettingsData.Contact; }
        }

        /// <summary>
        /// 接觸能力
        /// </summary>
        public virtual int Contact
        {
            get { return ConfigContact; }
        }

        /// <summary>
        /// 配置力量能力
        /// </summary>
        public int ConfigPower
        {
            get { return SettingsData.Power; }
        }

        /// <summary>
        /// 力量能力
        /// </summary>
        public virtual int Power
        {
            get { return ConfigPower; }
        }

        /// <summary>
        /// 配置敏捷力能力
        /// </summary>
        public int ConfigAgility
        {
            get { return SettingsData.Agility; }
        }

        /// <summary>
        /// 敏捷能力
        /// </summary>
        public virtual int Agility
        {
            get { return ConfigAgility; }
        }

        /// <summary>
        /// 配置精神能力
        /// </summary>
        public int ConfigMental
        {
            get { return SettingsData.Mental; }
        }

        /// <summary>
        /// 精神能力
        /// </summary>
        public virtual int Mental
        {
            get { return ConfigMental; }
        }

        /// <summary>
        /// 卡片技能1
        /// </summary>
        public int Skill1
        {
            get { return SettingsData.Skill1Id; }
        }

        /// <summary>
        /// 卡片技能2
        /// </summary>
        public int Skill2
        {
            get { return SettingsData.Skill2Id; }
        }

        /// <summary>
        /// 卡片技能3
        /// </summary>
        public int Skill3
        {
            get { return SettingsData.Skill3Id; }
        }

        /// <summary>
        /// 狀態ID
        /// </summary>
        public virtual int StatusId
        {
            // Base cards have no status, so -1 is returned and assignments are ignored;
            // StatusValue turns any id of zero or below into a multiplier of 1.
            get { return -1; }
            set { }
        }

        /// <summary>
        /// 狀態
        /// </summary>
        public PlayerStatus Status
        {
            get { return (PlayerStatus)StatusId; }
        }

        /// <summary>
        /// 明日狀態ID
        /// </summary>
        public virtual int ExpectId
        {
            // Base cards have no next-day expectation; -1 and a no-op setter are the defaults that
            // PlayerDB replaces with its stored value.
            get { return -1; }
            set { }
        }

        /// <summary>
        /// 明日狀態
        /// </summary>
        public PlayerExpect Expect
        {
            get { return (PlayerExpect)ExpectId; }
        }

        /// <summary>
        /// 成長
        /// </summary>
        public virtual int PotentialId
        {
            // Defaults to -1 for base cards; PlayerDB returns the stored value, or 0 when none is
            // stored.
            get { return -1; }
        }

        /// <summary>
        /// 成長優劣
        /// </summary>
        public PlayerPotential Potential
        {
            get { return (PlayerPotential)PotentialId; }
        }

        /// <summary>
        /// 經驗值
        /// </summary>
        public virtual int Exp
        {
            get { return 0; }
        }

        /// <summary>
        /// 等級
        /// </summary>
        public virtual int Level
        {
            // Level and Born both default to 1, so for a base card TotalLevel returns 1 and
            // TotalUgradePoints sums only GetUpgradePoint(1, 1).
            get { return 1; }
        }

        /// <summary>
        /// 轉生次數
        /// </summary>
        public virtual int Born
        {
            get { return 1; }
        }

        /// <summary>
        /// 總能力值
        /// </summary>
        public virtual int TotalAbility
        {
            // Sums the four virtual abilities, so it follows whatever a subclass computes for
            // them; in PlayerDB each of the four recalculates TotalUgradePoints, so one call runs
            // that loop four times.
            get { return Contact + Power + Agility + Mental; }
        }

        /// <summary>
        /// 卡牌強化稀有度 (1:一星 ~ #:N星 )
        /// </summary>
        public int StrengthId
        {
            get { return SettingsData.Strength; }
        }

        /// <summary>
        /// 卡片檔案編號
        /// </summary>
        public string PicIndex
        {
            get { return SettingsData.PicIndex; }
        }

        /// <summary>
        /// 卡片檔案版本
        /// </summary>
        public int PicVer
        {
            get { return SettingsData.PicVer; }
        }

        /// <summary>
        /// 轉生晶片數
        /// </summary>
        public int Chip
        {
            get { return SettingsData.Chip; }
        }

        /// <summary>
        /// 轉生統一晶片數
        /// </summary>
        public int UniChip
        {
            get { return SettingsData.UniChip; }
        }

        /// <summary>
        /// 已釋出
        /// </summary>
        public bool IsRelease
        {
            // Looks the card up again in the Players table by its Id instead of reading the held
            // row, so the release flag comes from the table's indexer.
            get { return Settings.SBSettings.Players[SettingsData.Id].Release; }
        }

        #endregion

        /// <summary>
        /// 計算轉生後的總成長點
        /// </summary>
        public double TotalUgradePoints()
        {
            int born = this.Born;
            double total = 0;

            // Each finished generation (1 to Born-1) contributes points at that generation's max
            // level, and the current generation contributes points at the current Level. Example:
            // Born 3 and Level 10 give GetUpgradePoint(1, max1) + GetUpgradePoint(2, max2) +
            // GetUpgradePoint(3, 10). A Born of 0 or less skips the loop and returns 0.
            for (int i = 1; i <= born; i++)
            {
                // 轉生次數
                if (i == born)
                {
                    // The current generation is not finished, so it uses the actual Level instead
                    // of the cap.
                    total += GetUpgradePoint(i, this.Level);
                }
                else
                {
                    total += GetUpgradePoint(i, Common.Settings.SBSettings.Const.GetMaxBornLevel(i));
                }
            }
            return total;
        }

        /// <summary>
        /// 取得當次轉生的成長點
        /// </summary>
        /// <returns>The upgrade point.</returns>
        /// <param name="born">Born.</param>
        /// <param name="level">Level.</param>
        double GetUpgradePoint(int born, int level)
        {
            // Single point through which TotalUgradePoints reads the per-generation points curve
            // from the Const settings.
            return Common.Settings.SBSettings.Const.GetUpgradePoint(born, level);
        }

        /// <summary>
        /// 依目前的 Level 與 Born 計算轉生後的總等級
        /// </summary>
        public int TotalLevel()
        {
            int born = Born;
            int level = Level;

            // Adds the level cap of each completed generation to the current level; the current
            // generation is left out because its progress is Level itself. Example: if generation
            // 1 caps at 50, Born 2 and Level 5 give 55, while Born 1 returns Level unchanged.
            for (int i = 1; i < born; i++)
            {
                level += Common.Settings.SBSettings.Const.GetMaxBornLevel(i);
            }
            return level;
        }

        /// <summary>
        /// 所有轉生，所累積的經驗值
        /// </summary>
        public double TotalEnhanceExp()
        {
            // 轉生次數
            int born = Born;

            // 每次經驗值累計
            // 就是把所有轉生的曲線做累計
            double totalEnhanceExp = Exp;
            // Starts from the current generation's Exp and adds the exp needed to reach the cap of
            // each completed generation, read from the Level table by generation and that
            // generation's max level. Example: Born 3 adds GetExp(1, max1) and GetExp(2, max2) to
            // Exp.
            for (int index = 1; index < born; index++)
            {
                // 每次轉生，滿等時，該轉生的總經驗值
                int maxLevel = Common.Settings.SBSettings.Const.GetMaxBornLevel(index);
                totalEnhanceExp +=
                    Common.Settings.SBSettings.Level.GetExp(index, maxLevel);
            }
            return totalEnhanceExp;
        }

        /// <summary>
        /// 取得潛力乘數
        /// </summary>
        public float GetGrowMultiplier(int id)
        {
            // Only an id of exactly 0 bypasses the Potential table and yields a neutral 1; every
            // other id is used as a table key.
            if (id == 0)
            {
                return 1f;
            }
            else
            {
                return Common.Settings.SBSettings.Potential[id].Multiplier;
            }
        }

        /// <summary>
        /// 取得狀態
        /// </summary>
        public float StatusValue(int id)
        {
            // Ids of zero or below, including the -1 default, yield a neutral multiplier of 1;
            // positive ids read the multiplier from the PlayerStatus table.
            if (id > 0)
            {
                return Common.Settings.SBSettings.PlayerStatus[id].Multiplier;
            }
            else
            {
                return 1f;
            }
        }

        private string GetCampName(PlayerCamp camp)
        {
            string campName = string.Empty;
            // Maps each of the five camps to the single-letter prefix that starts non-EXP card
            // file names; any other camp gives an empty prefix.
            switch (camp)
            {
                case PlayerCamp.WEI:
                    campName = "a";
                    break;
                case PlayerCamp.SHU:
                    campName = "b";
                    break;
                case PlayerCamp.WU:
                    campName = "c";
                    break;
                case PlayerCamp.OTHER:
                    campName = "d";
                    break;
                case PlayerCamp.HAN:
                    campName = "e";
                    break;
                default:
                    break;
            }

            return campName;
        }

        public string Url(PlayerImageSize size)
        {
            // Joins folder and file name; when PicIndex is missing, both helpers log and return
            // empty strings, leaving just "/".
            return GetPlayerBundlePath(size) + "/" + GetPlayerCardName(size);
        }

        public string GetPlayerBundlePath(PlayerImageSize size)
        {
            // Without a PicIndex no file name can be built, so the error is logged and an empty
            // path is returned instead of a partial one.
            if (this.PicIndex.ExIsNullOrEmpty())
            {
                DebugEx.LogError("GetPlayerBundlePath Err!! config id [", CardId, "] no [pic_index] setting.");
                return string.Empty;
            }
            
            // The size folder is the first letter of the lower-cased enum name; for example, BIG
            // gives "images/players/b".
            string path = "images/players/" + size.ToString().ToLower().Substring(0, 1);

            // EXP cards share one common folder regardless of camp; other cards use a folder named
            // after the lower-cased camp, so a BIG card of camp WEI goes to
            // "images/players/b/wei".
            if (Type == PlayerType.EXP)
            {
                return path + "/common";
            }
            else
            {                
                PlayerCamp camp = (PlayerCamp)CampId;
                return path + "/" + camp.ToString().ToLower();
            }
        }

        public string GetPlayerCardName(PlayerImageSize size)
        {
            if (this.PicIndex.ExIsNullOrEmpty())
            {
                DebugEx.LogError("GetPlayerCardName Err!! config id [", CardId, "] no [pic_index] setting.");
                return string.Empty;
            }

            if (Type == PlayerType.EXP)
            {
                // EXP file names carry no camp prefix: type id, size letter, underscore and
                // PicIndex.
                return string.Format("{0}{1}_{2}.png",
                    TypeId.ToString(),
                    size.ToString().ToLower().Substring(0, 1),
                    PicIndex);
            }
            else
            {
                // Other cards start with the camp letter; for example, camp SHU, TypeId 1, size
                // BIG and PicIndex "x" give "b1b_x.png".
                return string.Format("{0}{1}{2}_{3}.png",
                    GetCampName(Camp),
                    TypeId.ToString(),
                    size.ToString().ToLower().Substring(0, 1),
                    PicIndex);
            }
        }

        public void AddPlayerImage(PlayerImageSize size, RawImage targetImage)
        {
            // MID and BIG load a standalone texture by URL and GREAT loads it from an asset
            // bundle, each versioned by PicVer; any other size leaves the target image untouched.
            switch (size)
            {
                case PlayerImageSize.MID:
                case PlayerImageSize.BIG:
                    targetImage.ExSetTexture(Url(size), PicVer, StorageType.WeakSave);
                    break;

                case PlayerImageSize.GREAT:
                    targetImage.ExSetTextureFromBundle(Url(size), PicVer, StorageType.WeakSave, true);
                    break;
            }
        }

        #region Resource

        public virtual ResourceItemType ResourceType
        {
            get { return ResourceItemType.PLAYER_CARD; }
        }

        public virtual string ResourceName
        {
            get { return Name; }
        }

        public virtual void AddToResource()
        {
            // Base cards cannot be added to player data, so this throws; PlayerDB overrides it to
            // register the card.
            throw new System.NotSupportedException("卡片基礎資料無法加入結構中!");
        }

        public virtual Texture ResourceIcon
        {
            get { throw new System.NotSupportedException("卡片基礎沒有對應的ResourceIcon!"); }
        }

        public virtual GameObject AddResourceIconObj(GameObject parent)
        {
            // Loads the prefab from Resources, adds a clone as a child of the given object and
            // binds this card to it through ResetCard; the small, medium and big card methods
            // below follow the same pattern with their own prefab path and component.
            GameObject prefab = Resources.Load(
                "ResourceItem/Icon/PlayerCardIcon",
                typeof(GameObject)) as GameObject;

            GameObject clone = parent.ExAddChild(prefab);
            clone.GetComponent<PlayerCardIcon>().ResetCard(this);
            return clone;
        }

        public virtual GameObject AddResourceSmallCardObj(GameObject parent)
        {
            GameObject prefab = Resources.Load(
                "ResourceItem/PlayerCard/SmallCard",
                typeof(GameObject)) as GameObject;

            GameObject clone = parent.ExAddChild(prefab);
            clone.GetComponent<SmallCard>().ResetCard(this);
            return clone;
        }

        public virtual GameObject AddResourceMediumCardObj(GameObject parent)
        {
            GameObject prefab = Resources.Load(
                "ResourceItem/PlayerCard/MediumCard",
                typeof(GameObject)) as GameObject;

            GameObject clone = parent.ExAddChild(prefab);
            clone.GetComponent<SmallCard>().ResetCard(this);
            return clone;
        }

        public virtual GameObject AddResourceBigCardObj(GameObject parent)
        {
            GameObject prefab = Resources.Load(
                "ResourceItem/PlayerCard/PerfectBigCard",
                typeof(GameObject)) as GameObject;

            GameObject clone = parent.ExAddChild(prefab);
            clone.GetComponent<PerfectBigCard>().ResetCard(this);
            return clone;
        }

        public virtual GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
        {
            GameObject prefab = Resources.Load(
                ResourceItemBoard.PrefabeURL,
                typeof(GameObject)) as GameObject;

            GameObject clone = parent.ExAddChild(prefab);
            // The board prefab path comes from ResourceItemBoard, and Initialize receives both
            // this card and the caller's board data.
            clone.GetComponent<ResourceItemBoard>().Initialize(this, data);
            return clone;
        }

        #endregion

        public void SetPlayerInfo()
        {
        }

        public static IEnumerator PreloadPlayerImage(StorageType storageType, params int[] cardId)
        {
            // Builds settings-only cards from config ids; these carry nothing player-specific,
            // only what the image path needs.
            PlayerBase[] players = new PlayerBase[cardId.Length];

            for (int i = 0; i < cardId.Length; i++)
            {
                players[i] = new PlayerBase(cardId[i]);
            }
            return PreloadPlayerImage(storageType, players);
        }

        public static IEnumerator PreloadPlayerImage(StorageType storageType, params Json[] playerData)
        {
            // Each Json becomes a PlayerDB, so it must follow the db[1] layout; the array is then
            // passed on as PlayerBase[] through array covariance.
            PlayerDB[] players = new PlayerDB[playerData.Length];

            for (int i = 0; i < playerData.Length; i++)
            {
                players[i] = new PlayerDB(playerData[i]);
            }
            return PreloadPlayerImage(storageType, (PlayerBase[])players);
        }

        public static IEnumerator PreloadPlayerImage(StorageType storageType, PlayerBase[] player)
        {
            int i = 0;
            // Handles the cards strictly in order, starting the next load only after the previous
            // one has finished.
            while (i < player.Length)
            {
                // The bundle is addressed by the GREAT URL without its extension, and the texture
                // inside it by the GREAT file name without extension.
                string bundleUrl = player[i].Url(PlayerImageSize.GREAT).ExRemoveExtension();
                int bundleVer = player[i].PicVer;
                string texName = player[i].GetPlayerCardName(PlayerImageSize.GREAT).ExRemoveExtension();

                BundleDataRequest req = new BundleDataRequest(bundleUrl, bundleVer, new string[] { texName });
                // Yielding the started coroutine makes this enumerator resume only after
                // DatasManager.Load has finished for this card.
                yield return CoroutineEx.StartCoroutine(DatasManager.Load(req, storageType, false));

                i++;
            }
        }
    }
}
