/*
 * Fills settings tables from JSON rows built by the Rows helper and checks what each table returns
 * for those rows. It covers lookups by id, the order ids come back in, defaults for absent or null
 * columns, values kept in fixed id bands, and text reached through linked string tables. Some
 * tests make their own table instances. Others fill the shared SBSettings tables, so one test's
 * rows stay in place until the next SetData on that table. xUnit builds a new TableTests per Fact,
 * so the constructor's ExInitialize runs before every test.
 */
using System;
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.Tables;
using Engine.Utility;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	/// <summary>
	/// The settings tables answer from rows the tests hand them, as a downloaded file would.
	/// </summary>
	public class TableTests
	{
		public TableTests()
		{
			SBSettings.ExInitialize();
		}

		[Fact]
		public void ATableAnswersARowByItsIdAndNullForAnIdItDoesNotHold()
		{
			StringTable table = new StringTable();
			table.SetData(Rows("{'1':{'id':1,'msg':'Hello'},'2':{'id':2,'msg':'Bye'}}"));

			// GetNewRowData is read before the indexer on purpose, so that kept can later be
			// compared with the shared row after that row has been refilled.
			StringTable.Row kept = table.GetNewRowData(1);
			StringTable.Row shared = table[1];

			Assert.Equal("Hello", shared.Msg);
			Assert.Equal("Bye", table[2].Msg);
			// The indexer returns one row object for every id and refills it on each lookup, so
			// shared now holds id 2's values. A row held across lookups must come from
			// GetNewRowData, which keeps "Hello".
			Assert.Same(shared, table[2]);
			Assert.Equal("Bye", shared.Msg);
			Assert.Equal("Hello", kept.Msg);
			// An id without a row gives null from both the indexer and GetNewRowData.
			Assert.Null(table[3]);
			Assert.Null(table.GetNewRowData(3));
			Assert.True(table.ContainsId(2));
			Assert.False(table.ContainsId(3));
		}

		[Fact]
		public void TheServerListGivesItsIdsInOrderWithTheLastAsTheNewestAndTheVersionTableItsAddress()
		{
			ServerListTable servers = new ServerListTable();
			servers.SetData(Rows("{'7':{'id':7,'title':'East','server':'http://east/','patch':'http://east/patch/'},"
				+ "'3':{'id':3,'server':'http://west/','patch':'http://west/patch/','caht_ip':'10.0.0.3','chat_port':9003}}"));

			// Ids come back in the order the JSON lists them, 7 then 3, not sorted. GetNewServerId
			// is the last one, 3.
			Assert.Equal(new[] { 7, 3 }, servers.GetServerIDs());
			Assert.Equal(3, servers.GetNewServerId);
			Assert.Equal("East", servers[7].Title);
			// Row 3 has no title column, so Title reads as the empty string.
			Assert.Equal("", servers[3].Title);
			Assert.Equal("http://west/patch/", servers[3].PatchUrl);
			// The source columns are spelt caht_ip and chat_port, and they feed CahtIp and
			// CahtPort.
			Assert.Equal("10.0.0.3", servers[3].CahtIp);
			Assert.Equal(9003, servers[3].CahtPort);
			Assert.NotEqual("", servers.StoreUrl);

			// An empty Json leaves no last id, so the newest id is -1. Null data clears IsGetData,
			// and StoreUrl then falls back to "".
			servers.SetData(new Json());
			Assert.Equal(-1, servers.GetNewServerId);
			servers.SetData(null);
			Assert.False(servers.IsGetData);
			Assert.Equal("", servers.StoreUrl);

			VersionPositionTable versions = new VersionPositionTable();
			// With no rows, ServerListUrl falls back to Config.ServerListPath.
			Assert.Equal(Config.ServerListPath, versions.ServerListUrl);
			versions.SetData(Rows("{'1':{'id':1,'app_ver':'0.0.1','server_list_url':'http://old/list'},"
				+ "'2':{'id':2,'app_ver':'" + Config.Version + "','server_list_url':'http://new/list'}}"));
			// Only the row whose app_ver equals Config.Version supplies the url. Once that row is
			// gone, the fallback returns.
			Assert.Equal("http://new/list", versions.ServerListUrl);
			versions.SetData(Rows("{'1':{'id':1,'app_ver':'0.0.1','server_list_url':'http://old/list'}}"));
			Assert.Equal(Config.ServerListPath, versions.ServerListUrl);
		}

		[Fact]
		public void TheLevelTableReadsAGradesExpFromItsRowAndFindsTheLevelAnExpReaches()
		{
			SBSettings.Const.SetData(Rows("{'2':{'id':2,'value':4}}"));
			SBSettings.Level.SetData(Rows("{'11':{'id':11,'level_1':0,'level_2':100,'level_3':250,'level_4':450}}"));
			LevelTable level = SBSettings.Level;

			// Grade 2 reads row 11, where level_N holds the exp for level N. GetExp(2, 3) is
			// level_3 = 250, and GetLevelAToBExp(2, 2, 4) is 450 − 100 = 350.
			Assert.Equal(250, level.GetExp(2, 3));
			Assert.Equal(350, level.GetLevelAToBExp(2, 2, 4));
			// A level with no column reads as -1. A grade with no row gives 0 exp.
			Assert.Equal(-1, level[11].Value(5));
			Assert.Equal(0, level.GetExp(10, 3));
			// 260 passes level_3's 250 but not level_4's 450, so the result is level 3. 5000 stops
			// at 4, the top level here.
			Assert.Equal(3, level.GetLevelByExp(2, 260));
			Assert.Equal(4, level.GetLevelByExp(2, 5000));
			// The third argument acts as a floor: 50 exp with floor 2 gives 2. A floor of 6 is
			// held to the top level, 4.
			Assert.Equal(2, level.GetLevelByExp(2, 50, 2));
			Assert.Equal(4, level.GetLevelByExp(2, 0, 6));
		}

		[Fact]
		public void TheConstTableKeepsGradesAndTeamReleasesInItsIdBands()
		{
			SBSettings.Const.SetData(Rows("{'3':{'id':3,'value':60},'151':{'id':151,'value':25},"
				+ "'9001':{'value':10},'9002':{'value':20},'9003':{'value':30},'9004':{'value':40},'9005':{'value':50}}"));
			ConstTable consts = SBSettings.Const;

			// GetMaxBornLevel(3) reads const id 3 = 60. GetGrantRatio(1) reads id 151, whose 25
			// comes back as 0.25.
			Assert.Equal(60, consts.GetMaxBornLevel(3));
			Assert.Equal(0.25, consts.GetGrantRatio(1), 5);
			// Rows 9001–9005 hold release levels 10 to 50. Level 5 reaches none and gives 1 team.
			// Level 25 passes 10 and 20 and gives 3. Level 50 passes all five and gives
			// TEAM_NUMBER.
			Assert.Equal(1, consts.GetMultipleTeamNum(5));
			Assert.Equal(3, consts.GetMultipleTeamNum(25));
			Assert.Equal(GameDefine.TEAM_NUMBER, consts.GetMultipleTeamNum(50));
			// At level 25 the next release is 30. At 60, past every band, the last level, 50, is
			// returned.
			Assert.Equal(30, consts.GetNextMultipleReleaseLevel(25));
			Assert.Equal(50, consts.GetNextMultipleReleaseLevel(60));
		}

		[Fact]
		public void APlayersNameAndStoryComeThroughItsNameIdAndAnUnsellablePlayerSellsForNothing()
		{
			SBSettings.Players.SetData(Rows("{'101':{'id':101,'name':7,'sell_money':null},'102':{'id':102,'name':8,'sell_money':300}}"));
			SBSettings.StringPlayers.SetData(Rows("{'7':{'id':7,'msg':'Ace','story':'Throws hard.'}}"));

			Assert.Equal(2, SBSettings.Players.Count);
			// IDs are the JSON keys as strings, in listed order.
			Assert.Equal(new[] { "101", "102" }, SBSettings.Players.IDs);
			// A null sell_money reads as 0.
			Assert.Equal(0, SBSettings.Players[101].SellMoney);
			Assert.Equal(300, SBSettings.Players[102].SellMoney);
			// GetName takes a player id, follows that player's name column (7) and reads row 7 of
			// StringPlayers. Player 102 points at 8, which has no row, so it gets "".
			Assert.Equal("Ace", SBSettings.StringPlayers.GetName(101));
			Assert.Equal("Throws hard.", SBSettings.StringPlayers.GetStory(101));
			Assert.Equal("", SBSettings.StringPlayers.GetName(102));
		}

		[Fact]
		public void TheStoreListsItsItemsByTypeAndPricesThemByHowManyWereBought()
		{
			SBSettings.Store.SetData(Rows("{'1':{'id':1,'type':1,'name':5,'price_1':10,'price_2':20},"
				+ "'2':{'id':2,'type':0,'name':6},'3':{'type':1,'name':5}}"));
			SBSettings.StringStore.SetData(Rows("{'5':{'msg':'Stamina'},'6':{'msg':'Money'}}"));
			StoreTable store = SBSettings.Store;

			// Row 3 has no id column. GetAllIDs still lists it from its key, while store[3].Id
			// reads -1.
			Assert.Equal(new[] { 1, 2, 3 }, store.GetAllIDs());
			// Type 1 maps to RESTORE_STAMINA and type 0 to ADD_MONEY. The lists keep id order.
			Assert.Equal(new[] { 1, 3 }, store.GetIDsByType(StoreType.RESTORE_STAMINA));
			Assert.Equal(new[] { 2 }, store.GetIDsByType(StoreType.ADD_MONEY));
			Assert.Equal("Stamina", store[1].Name);
			// Price(n) reads price_n, so the second purchase costs 20. There is no price_3, so
			// Price(3) is 0.
			Assert.Equal(20, store[1].Price(2));
			Assert.Equal(0, store[1].Price(3));
			Assert.Equal(-1, store[3].Id);
		}

		[Fact]
		public void TheMallListsItemsByCurrencyAndFillsAMissingColumnWithItsDefault()
		{
			MallTable mall = new MallTable();
			mall.SetData(Rows("{'1':{'id':1,'currency':1,'limit':3,'str_id':12},'2':{'id':2,'currency':2},'3':{'id':3}}"));

			// Currency 1 is GOLD and a missing currency is NONE. Row 2's currency 2 appears in
			// neither list.
			Assert.Equal(new[] { 1 }, mall.GetIDsByCurrency(ResourceItemType.GOLD));
			Assert.Equal(new[] { 3 }, mall.GetIDsByCurrency(ResourceItemType.NONE));
			Assert.Equal(3, mall[1].Limit);
			// A missing limit reads 1, a missing str_id reads 2007 and a missing money reads 0.
			Assert.Equal(1, mall[2].Limit);
			Assert.Equal(12, mall[1].StrId);
			Assert.Equal(2007, mall[3].StrId);
			Assert.Equal(0, mall[3].Money);
		}

		[Fact]
		public void RewardsAreFoundByTheirKeyBandsAndLadders()
		{
			RewardTable rewards = new RewardTable();
			rewards.SetData(Rows("{'2001':{'id':2001,'param':1},'2002':{'id':2002,'param':2},'2004':{'id':2004,'param':4},"
				+ "'7001':{'ladder':1},'7002':{'ladder':2},'7005':{'ladder':3},'7011':{'ladder':5}}"));
			InviteRewardTable invites = new InviteRewardTable();
			invites.SetData(Rows("{'1':{'id':1},'2':{'id':2},'4':{'id':4},'3':{'id':3}}"));

			// Online rewards are read from 2001 upward and stop at the first missing id, 2003, so
			// 2004 is left out.
			Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(rewards.GetOnlineRewardRows(), r => r.Param));
			// With these rows, both tables leave out the band's first entry (7001, and 1). The
			// invite table returns the rest in ascending id order, putting 3 before 4 although the
			// JSON lists 4 first.
			Assert.Equal(new[] { 7002, 7005 }, rewards.GetInviteRewardsByType(1));
			Assert.Equal(new[] { 2, 3, 4 }, invites.GetInviteRewardsByType(1));
		}

		[Fact]
		public void ARewardsPackageGivesItsItemsUpToTheFirstEmptySlot()
		{
			// The resource side is initialized so that package slots can become IResourceItem
			// objects.
			SBResource.ExInitialize();
			SBSettings.PackageForm.SetData(Rows("{'40':{'type_1':1,'quantity_1':50,'type_2':2,'quantity_2':0,'type_3':2,'quantity_3':9},"
				+ "'41':{'type_1':2,'quantity_1':8,'type_2':1,'quantity_2':3}}"));
			RewardTable rewards = new RewardTable();
			rewards.SetData(Rows("{'2001':{'id':2001,'items_1':40},'2002':{'id':2002,'items_1':41},'2003':{'id':2003,'items_1':42}}"));

			IResourceItem[] first = rewards[2001].Items;
			IResourceItem[] second = rewards[2002].Items;

			// Package 40's second slot has quantity 0, so the list ends after gold 50 and slot 3
			// is never read.
			Assert.Equal(ResourceItemType.GOLD, Assert.Single(first).ResourceType);
			Assert.Equal(50, first[0].Count);
			Assert.Equal(new[] { ResourceItemType.MONEY, ResourceItemType.GOLD }, Array.ConvertAll(second, i => i.ResourceType));
			Assert.Equal(new[] { 8, 3 }, Array.ConvertAll(second, i => i.Count));
			// Reward 2003 points at package 42, which has no row, and reading Items then throws
			// IndexOutOfRangeException.
			Assert.Throws<IndexOutOfRangeException>(() => rewards[2003].Items);
		}

		[Fact]
		public void ARewardWithoutANameOrSlotReadsAsEmpty()
		{
			SBSettings.String.SetData(Rows("{'4':{'msg':'Champion'}}"));
			PVPRewardTable pvp = new PVPRewardTable();
			pvp.SetData(Rows("{'1':{'name':4,'description':0,'items_1':70},'2':{'name':0}}"));
			ActivityRewardTable activity = new ActivityRewardTable();
			activity.SetData(Rows("{'1':{'type_1':2,'items_1':5,'quantity_1':9}}"));

			// Name 4 resolves through SBSettings.String. A name or description id of 0 reads as
			// "".
			Assert.Equal("Champion", pvp[1].Name);
			Assert.Equal("", pvp[1].Description);
			Assert.Equal(70, pvp[1].PackageId);
			Assert.Equal("", pvp[2].Name);
			// Activity slot 1's type 2 is MONEY. Slot 2 has no columns, so its type is NONE and
			// its items are 0.
			Assert.Equal(ResourceItemType.MONEY, activity[1].GetType(1));
			Assert.Equal(9, activity[1].GetQuantity(1));
			Assert.Equal(ResourceItemType.NONE, activity[1].GetType(2));
			Assert.Equal(0, activity[1].GetItems(2));
		}

		[Fact]
		public void ASkillsDescriptionTellsTheGradeItNeedsWhenThePlayerIsBelowIt()
		{
			SBSettings.StringSkill.SetData(Rows("{'31':{'id':31,'story':'Hits hard.'}}"));
			SBSettings.Const.SetData(Rows("{'23':{'id':23,'value':5}}"));
			SBSettings.String.SetData(Rows("{'96':{'id':96,'msg':'Needs G{1}: '}}"));

			// Const 23 holds the needed value, 5. With 3 below it, String 96 is formatted with 5
			// and put before the story. At 5 only the story remains, and an unknown skill gives
			// "".
			Assert.Equal("Needs G5: Hits hard.", SBSettings.StringSkill.GetDescription(31, 2, 3));
			Assert.Equal("Hits hard.", SBSettings.StringSkill.GetDescription(31, 2, 5));
			Assert.Equal("", SBSettings.StringSkill.GetDescription(32, 2, 3));
		}

		[Fact]
		public void AFormListsItsItemsUpToTheFirstGap()
		{
			CardFormTable cards = new CardFormTable();
			cards.SetData(Rows("{'5':{'id':5,'items_1':101,'items_2':102,'items_4':104}}"));
			ChipFormTable chips = new ChipFormTable();
			chips.SetData(Rows("{'6':{'id':6,'items_1':201}}"));

			// Reading stops at the missing items_3, so items_4 (104) is dropped. A form id without
			// a row gives an empty list.
			Assert.Equal(new[] { 101, 102 }, cards.GetCards(5));
			Assert.Empty(cards.GetCards(9));
			Assert.Equal(new[] { 201 }, chips.GetChips(6));
		}

		[Fact]
		public void APurchaseIsFoundByItsProductIdWithItsSpacesLeftOut()
		{
			PurchaseTable purchases = new PurchaseTable();
			purchases.SetData(Rows("{'1':{'id':1,'product_id':'gold_100'},'2':{'id':2,'product_id':' gold _500 '}}"));

			// Spaces in product_id are removed before matching, so ' gold _500 ' matches
			// "gold_500". An unmatched id gives -1.
			Assert.Equal(2, purchases.GetIDByProductId("gold_500"));
			Assert.Equal(1, purchases.GetIDByProductId("gold_100"));
			Assert.Equal(-1, purchases.GetIDByProductId("gold_900"));
		}

		[Fact]
		public void AStageListsItsLevelsAndPartsAndAPartTellsItsSoulConditions()
		{
			SBSettings.StringStage.SetData(Rows("{'3':{'msg':'Harbor'}}"));
			SBSettings.String.SetData(Rows("{'18200':{'msg':'Hit {0} times'},'18205':{'msg':'No runs in {0} balls ({1})'},"
				+ "'18216':{'msg':'Win at {0} by {1}'},'321':{'msg':'second base'}}"));
			StageTable stages = new StageTable();
			stages.SetData(Rows("{'5':{'name':3,'part_1':501,'part_sp_2':520},'101':{'name':3},'100':{'name':3}}"));
			StagePartTable parts = new StagePartTable();
			parts.SetData(Rows("{'501':{'id':501,'type':90,'star2':5,'star2_param1':3,'star2_param2':1,'star3':16,'star3_param1':2,'star3_param2':4},"
				+ "'502':{'id':502,'type':12}}"));

			// With these rows the level list holds 5 and 100, in ascending order, and 101 is not
			// in it.
			Assert.Equal(new[] { 5, 100 }, stages.GetLevelIDs());
			Assert.Equal(501, stages[5].GetPartId(1));
			// Part 17 reads part_sp_2 (520). Part 2 has no column and gives -1.
			Assert.Equal(520, stages[5].GetPartId(17));
			Assert.Equal(-1, stages[5].GetPartId(2));
			Assert.Equal(1, parts[501].Type);
			Assert.Equal(12, parts[502].Type);
			// With no star1 columns, condition 1 is String 18200 with its placeholder left in.
			Assert.Equal("Hit {0} times", parts[501].SoulCondition(1));
			// star2's value 5 selects String 18205, and star2_param1 and star2_param2 (3 and 1)
			// fill the placeholders.
			Assert.Equal("No runs in 3 balls (1)", parts[501].SoulCondition(2));
			// star3's value 16 selects String 18216. Its first parameter, 2, is shown as the text
			// of String row 321, and its second parameter, 4, is shown as is.
			Assert.Equal("Win at second base by 4", parts[501].SoulCondition(3));
			Assert.Equal("", parts[501].SoulCondition(4));
		}
	}
}
