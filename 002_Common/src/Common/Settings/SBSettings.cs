/*
 * Registers the game's configuration tables with the engine's settings manager and exposes each
 * one through a static property. ExInitialize creates every registered table, stores it in its
 * property and maps it under a data-file key in the shared _settingsMap, then fills _bundleMap.
 * The version-position, server-list and login-string tables are not registered there; separate
 * coroutines download them, decrypt them and load them. GetTableRawData reads back through
 * _settingsMap by file key, so it returns null until ExInitialize has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Common.Settings.Tables;

using Engine;
using Engine.Loader;
using UnityEngine;
using Engine.Utility;
using Engine.Settings;

namespace Common.Settings
{
	/// <summary>
	/// 設定管理
	/// </summary>
	public class SBSettings : SettingsManager
	{
		/// <summary>
		/// Static accessors for the tables. Those created in ExInitialize are null until it runs,
		/// and the private setters mean only this class can replace an instance.
		/// </summary>
		public static BasicTable Basic { get; private set; }
		public static ConstTable Const { get; private set; }
		public static StringTable String { get; private set; }
		public static StringBroadcastTable StringBroadcast { get; private set; }  // 跑馬燈
		public static StringMallTable StringMall { get; private set; }
		public static StringSkillTable StringSkill { get; private set; }
		public static StringTeamTable StringTeam { get; private set; }

		public static SkillTable Skill { get; private set; }
		public static StringPlayersTable StringPlayers { get; private set; }
		public static PlayersTable Players { get; private set; }
		public static PotentialTable Potential { get; private set; }
		public static PotentialRangeTable PotentialRange { get; private set; }
		public static PotentialUpgradeTable PotentialUpgrade { get; private set; }
		public static PlayerStatusTable PlayerStatus { get; private set; }
		public static LevelTable Level { get; private set; }
		public static EnhanceItemTable EnhanceItem { get; private set; }
		public static GradeUpTable GradeUp { get; private set; }

		public static BattleChapterTable BattleChapter { get; private set; }
		public static BattlePartTable BattlePart { get; private set; }
		/// <summary>
		/// Filled from the conversation data file; BattlePartTable.Row.GetConversationRow reads it
		/// under this name.
		/// </summary>
		public static ConversationTable Converstaion { get; private set; }
		public static StringStoryTable StringStory { get; private set; }
		public static AdviserTable Adviser { get; private set; }

		public static CreateTable Create { get; private set; }
		public static ProbabilityFormTable ProbabilityForm { get; private set; }
		public static CardFormTable CardForm { get; private set; }
		public static ChipFormTable ChipForm { get; private set; }

		public static CorpsAuthorityTable CorpsAuthority { get; private set; }
		public static CorpsLevelTable CorpsLevel { get; private set; }
		public static CorpsDefinitionTable CorpsDefinition { get; private set; }
		public static CorpsDonateTable CorpsDonate { get; private set; }

		public static StageTable Stage { get; private set; }
		public static StagePartTable StagePart { get; private set; }
		public static StringStageTable StringStage { get; private set; }
		public static PlayerTeamTable PlayerTeam { get; private set; }
		public static MallTable Mall {get;private set;}
		public static PackageFormTable PackageForm { get; private set; }
		public static SoundTable Sound { get; private set; }
		public static RewardTable Reward { get; private set; }
		public static InviteRewardTable InviteReward { get; private set; }
		public static LogoTable Logo { get; private set; }
		public static SeasonLevelTable SeasonLevel {get;private set;}
		public static SeasonRewardTable SeasonReward {get;private set;}
		public static StringStoreTable StringStore { get; private set; }
		public static StoreTable Store { get; private set; }
		public static PromotionTable Promotion { get; private set; }


		public static TutorialTable Tutorial {get;private set;}
		public static PurchaseTable Purchase { get; private set; }

		public static PVPRankRewardTable PVPRankReward { get; private set; }
		public static PVP20RewardTable PVP20Reward { get; private set; }
		public static SignInRewardTable SignInReward { get; private set; }
		public static SubSignInRewardTable SubSignInReward { get; private set; }

		/// <summary>
		/// These three tables are not set by ExInitialize. LoadServerSetting and LoadLoginString
		/// set them, building new instances each time. LoginString is a StringTable kept apart from
		/// String.
		/// </summary>
		public static VersionPositionTable VersionPosition { get; private set; }
		public static ServerListTable ServerList { get; private set; }
		public static StringTable LoginString { get; private set; }
		public static FilterZhTwTable FilterZhTwList { get; private set; }

		public static PlayerRecordsTable PlayerRecords { get; private set; }

		public static ActivityRewardTable ActivityReward { get; private set; }

		/// <summary>
		/// Must run before the table properties or GetTableRawData are used. Calling it again
		/// builds new table instances and replaces both maps, so references kept from an earlier
		/// call still point to the old tables.
		/// </summary>
		public static void ExInitialize()
		{
			SettingsManager.Initialize(5);

			// Each entry assigns a property and registers that same instance, so a key and its
			// property name one object: "basic.en" and Basic, for example. Keys must be unique,
			// because the dictionary initializer throws on a duplicate key.
			var map = new Dictionary<string, TableRowBase>()
			{
				{ "basic.en", Basic = new BasicTable() },
				{ "fixed.en", Const = new ConstTable() },
				{ "string.en", String = new StringTable() },
				{ "string_skill.en", StringSkill = new StringSkillTable() },
				{ "string_team.en", StringTeam = new StringTeamTable() },

				{ "skill.en", Skill = new SkillTable() },
				{ "string_players.en", StringPlayers = new StringPlayersTable() },
				{ "players.en", Players = new PlayersTable() },
				{ "potential.en", Potential = new PotentialTable() },
				{ "potential_range.en", PotentialRange = new PotentialRangeTable() },
				{ "potential_upgrade.en", PotentialUpgrade = new PotentialUpgradeTable() },
				{ "player_status.en", PlayerStatus = new PlayerStatusTable() },
				{ "level.en", Level = new LevelTable() },
				{ "item_up.en", EnhanceItem = new EnhanceItemTable() },
				{ "gradeup_prop.en", GradeUp = new GradeUpTable() },

				{ "battle_chapter.en", BattleChapter = new BattleChapterTable() },
				{ "battle_part.en", BattlePart = new BattlePartTable() },
				{ "conversation.en", Converstaion = new ConversationTable() },
				{ "string_story.en", StringStory = new StringStoryTable() },
				{ "adviser.en", Adviser = new AdviserTable() },

				{ "create.en", Create = new CreateTable() },
				{ "probability_form.en", ProbabilityForm = new ProbabilityFormTable() },
				{ "card_form.en", CardForm = new CardFormTable() },
				{ "mall.en", Mall = new MallTable() },
				{ "stage.en", Stage = new StageTable() },
				{ "stage_part.en", StagePart = new StagePartTable() },
				{ "string_stage.en", StringStage = new StringStageTable() },
				{ "player_team.en", PlayerTeam = new PlayerTeamTable() },
				{ "chip_form.en", ChipForm = new ChipFormTable() },
				{ "package_form.en", PackageForm = new PackageFormTable() },
				{ "sound.en", Sound = new SoundTable() },
				{ "reward.en", Reward = new RewardTable() },
				{ "invite_award.en", InviteReward = new InviteRewardTable() },
				{ "logo.en", Logo = new LogoTable() },
				{ "season_level.en", SeasonLevel = new SeasonLevelTable() },
				{ "season_reward.en", SeasonReward = new SeasonRewardTable() },
				{ "string_store.en", StringStore = new StringStoreTable() },
				{ "store.en", Store = new StoreTable() },
				{ "tutorial.en", Tutorial = new TutorialTable() },

				{ "string_broadcast.en", StringBroadcast = new StringBroadcastTable() },
				{ "string_mall.en", StringMall = new StringMallTable() },
				{ "purchase.en", Purchase = new PurchaseTable() },

				{ "invasion_reward.en", PVPRankReward = new PVPRankRewardTable() },
				{ "invasion_20_combo.en", PVP20Reward = new PVP20RewardTable() },
				{ "signin_reward.en", SignInReward = new SignInRewardTable() },
				{ "sub_signin_reward.en", SubSignInReward = new SubSignInRewardTable() },

				{ "filter_zh_tw.en", FilterZhTwList = new FilterZhTwTable() },

				{ "corps_authority.en", CorpsAuthority = new CorpsAuthorityTable() },
				{ "corps_level.en", CorpsLevel = new CorpsLevelTable() },
				{ "corps_definition.en", CorpsDefinition = new CorpsDefinitionTable() },
				{ "corps_donate.en", CorpsDonate = new CorpsDonateTable() },

				{ "player_records.en", PlayerRecords = new PlayerRecordsTable() },

				{ "activity_reward.en", ActivityReward = new ActivityRewardTable() },

			};

			// GetTableRawData reads this field, so after this line every key above resolves to the
			// instance now held in its property.
			SettingsManager._settingsMap = map;

			// Maps a name to an array of SID values; every entry here holds exactly one SID.
			SettingsManager._bundleMap = new Dictionary<string, SID[]>()
			{
				{ "Door",   new SID[] { SID.DoorController } },
				{ "Season", new SID[] { SID.SeasonController } },
				{ "Book",   new SID[] { SID.BookController } },
				{ "Corps",  new SID[] { SID.CorpsController } },
				{ "Elite",  new SID[] { SID.EliteController } },
 				{ "Station",new SID[] { SID.StationController } },
			};
		}

		/// <summary>
		/// Starts the server-setting download on the coroutine helper and returns the Coroutine. A
		/// caller can yield on it to wait until both tables are set.
		/// </summary>
		public static Coroutine LoadServerSetting()
		{
			return CoroutineEx.StartCoroutine(LoadServerSettingRoutine());
		}

		/// <summary>
		/// Runs two downloads in sequence, and the second needs the first, because the server-list
		/// URL comes from the VersionPosition table just loaded.
		/// </summary>
		private static IEnumerator LoadServerSettingRoutine()
		{
			{
				DebugEx.Log("載入版本對應環境列表");

				VersionPosition = new VersionPositionTable();

				// The file location comes from Config, and yielding on Start suspends the routine
				// until the request completes.
				var request = new WWWRequest(Config.VersionPositionPath);
				yield return request.Start();

				// When the request has no Data, SetData still runs with null, so the table object
				// exists either way. Otherwise the data is decrypted to Json before loading.
				if (request.Data == null)
				{
					VersionPosition.SetData(null);
				}
				else
				{
					VersionPosition.SetData(request.Data.ExGetDecryptedJson());
				}
			}

			{
				DebugEx.Log("載入伺服器列表");

				ServerList = new ServerListTable();

				// VersionPosition.ServerListUrl is read only after that table has received its
				// data, even when that data was null.
				var request = new WWWRequest(VersionPosition.ServerListUrl);
				yield return request.Start();

				if (request.Data == null)
				{
					ServerList.SetData(null);
				}
				else
				{
					ServerList.SetData(request.Data.ExGetDecryptedJson());
				}
			}
		}

		/// <summary>
		/// Starts LoadLoginStringRoutine as a coroutine and returns its handle so callers can yield
		/// on it.
		/// </summary>
		public static Coroutine LoadLoginString()
		{
			return CoroutineEx.StartCoroutine(LoadLoginStringRoutine());
		}

		/// <summary>
		/// Public so it can also be yielded directly inside another coroutine. It follows the
		/// server-table pattern: create a new LoginString, fetch Config.LoginStringPath, then pass
		/// null or the decrypted Json to SetData.
		/// </summary>
		public static IEnumerator LoadLoginStringRoutine()
		{
			{
				DebugEx.Log("讀取初次登入提示文字檔");

				LoginString = new Common.Settings.Tables.StringTable();

				var request = new WWWRequest(Config.LoginStringPath);
				yield return request.Start();

				if (request.Data == null)
				{
					LoginString.SetData(null);
				}
				else
				{
					LoginString.SetData(request.Data.ExGetDecryptedJson());
				}
			}
		}
		/// <summary>
		/// Looks up by data-file key such as "string.en", not by property name. It returns null
		/// before ExInitialize has set the map or when the key is not registered; otherwise it
		/// returns that table's RawData.
		/// </summary>
		public static Json GetTableRawData(string tableName) {
			if( (null != _settingsMap) && _settingsMap.ContainsKey(tableName)) {
				return _settingsMap[tableName].RawData;
			}
			return null;
		}
	}
}
