/*
 * Checks game request classes without any network. Packet and Data serialize the command a request
 * builds for a batch, and Answer hands it a parsed command result through SetResultData, after
 * which Status and Result are read. The tests pin the exact JSON each constructor produces and how
 * result data becomes typed result objects.
 */
using System.Collections.Generic;
using Engine.Net;
using Engine.Utility;
using Main;
using Xunit;

namespace Game.Tests
{
	public class RequestTests
	{
		/// <summary>
		/// The command NetControlV1 puts in its batch for the request.
		/// </summary>
		private static string Packet(INetRequest request)
		{
			return request.GetRequestPacketProtocol().ToString();
		}

		/// <summary>
		/// The data of the command NetControlV1 puts in its batch for the request.
		/// </summary>
		private static string Data(INetRequest request)
		{
			Json packet = request.GetRequestPacketProtocol();
			// Every Data call also checks that the packet's rid equals GetRequestId.
			Assert.Equal(request.GetRequestId(), packet["rid"].IntValue);
			return Json.Stringify(packet["data"], true);
		}

		/// <summary>
		/// Hands the request its command result as NetControlV1 does.
		/// </summary>
		private static void Answer(INetRequest request, string result)
		{
			request.SetResultData(Json.Parse(result));
		}

		[Fact]
		public void ARequestSendsItsRidWithItsNamedValuesOrItsSingleValueAndTakesTheStatusAndDataOfItsResult()
		{
			RID120Request grant = new RID120Request("p1", "p2", 1);
			RID11Request hash = new RID11Request("a1b2");

			// Named values become a JSON object under data; a single value is sent as it is.
			Assert.Equal("{\"rid\":120,\"data\":{\"host\":\"p1\",\"sacrifice\":\"p2\",\"prevent\":1}}", Packet(grant));
			Assert.Equal("{\"rid\":11,\"data\":\"a1b2\"}", Packet(hash));

			// Status comes from the result's status and Result from its data.
			Answer(grant, "{\"rid\":120,\"status\":7,\"data\":{\"level\":3}}");
			Assert.Equal(7, grant.Status);
			Assert.Equal(3, grant.Result["level"].IntValue);
		}

		[Fact]
		public void RequestsWithASingleValueSendTheirArgumentsBareAndSomeSendNothingForNone()
		{
			// RID10Request sends its names as an array even when there is only one.
			Assert.Equal("[\"gold\"]", Data(new RID10Request("gold")));
			Assert.Equal("[\"stamina\",\"seal\"]", Data(new RID10Request("stamina", "seal")));
			Assert.Equal("101", Data(new RID152Request(Guide.TutorialStep.MISSION_DOOR)));
			Assert.Equal("1005", Data(new RID572Request(1005)));
			Assert.Equal("[5,6]", Data(new RID90Request(new[] { 5, 6 })));
			// An empty or null id list, no update types, and false all send an empty object
			// instead of a value.
			Assert.Equal("{}", Data(new RID90Request(new int[0])));
			Assert.Equal("{}", Data(new RID90Request(null)));
			Assert.Equal("3", Data(new RID691Request(UpdateBuildStatusType.MAIL)));
			Assert.Equal("[2,3]", Data(new RID691Request(new[] { UpdateBuildStatusType.SEASON, UpdateBuildStatusType.MAIL })));
			Assert.Equal("{}", Data(new RID691Request()));
			Assert.Equal("1", Data(new RID70Request(true)));
			Assert.Equal("{}", Data(new RID70Request(false)));
		}

		[Fact]
		public void RequestsWithNamedValuesSendWhatTheirArgumentsStandFor()
		{
			Assert.Equal("{\"list\":[3,4]}", Data(new RID100Request(new List<int> { 3, 4 })));
			// The bool picks the type: true sends 1 and false sends 2.
			Assert.Equal("{\"type\":1,\"start\":0,\"length\":20}", Data(new RID140Request(true, 0, 20)));
			Assert.Equal("{\"type\":2,\"start\":20,\"length\":20}", Data(new RID140Request(false, 20, 20)));
			Assert.Equal("{\"t\":2,\"p\":3,\"a\":true}", Data(new RID76Request(false, 3, true)));
			// Pages count from 0 here and from 1 on the server.
			Assert.Equal("{\"g_id\":2,\"p_id\":1}", Data(new RID444Request(2, 0)));
			Assert.Equal("{\"g_id\":2,\"p_id\":4,\"type\":1,\"a_id\":\"t9\"}", Data(new RID445Request(2, 3, 1, "t9")));
			// The step is not sent.
			Assert.Equal("{\"dg\":3,\"sub\":4}", Data(new RID64Request(3, 4, 5)));
			Assert.Equal("{\"t\":1}", Data(new RID373Request(AtariFightType.Triple)));
			Assert.Equal("{\"t\":1}", Data(new RID417Request(RID417Request.RID417Type.REWARD)));
			Assert.Equal("{\"type\":0}", Data(new RID215Request(MainRewardType.ACTIVITY)));
		}

		[Fact]
		public void RequestsWithAResultClassBuildItFromTheDataOfTheirResult()
		{
			RID372Request board = new RID372Request();
			Answer(board, "{\"rid\":372,\"status\":0,\"data\":{\"times\":3,\"status\":1,\"cards\":[1,2,3,4],\"rewards\":[0,5,0,0],"
				+ "\"events\":{\"bag\":[1,2,3,4],\"frames\":{\"5\":1,\"9\":3}},\"alive\":30}}");
			Assert.Equal(0, board.Status);
			Assert.Equal(3, board.Result.Times);
			Assert.Equal(AtariStatus.GettingRewards, board.Result.Status);
			Assert.Equal(new[] { 1, 2, 3, 4 }, board.Result.Cards);
			Assert.Equal(new[] { 0, 5, 0, 0 }, board.Result.Rewards);
			// Bag entries and Frames values are read into enums from the numbers in data, and
			// Frames keys are parsed from the JSON object's string keys.
			Assert.Equal(AtariTreasure.Gold, board.Result.Events.Bag[3]);
			Assert.Equal(1, (int)board.Result.Events.Bag[0]);
			Assert.Equal(new Dictionary<int, AtariEvent> { { 5, AtariEvent.Out }, { 9, AtariEvent.Extra } }, board.Result.Events.Frames);
			Assert.False(board.Result.IsExpire);
			// A new answer rebuilds Result: times and alive of 0 make it expired, and with no
			// events in data, Bag holds four Gold entries.
			Answer(board, "{\"rid\":372,\"status\":0,\"data\":{\"times\":0,\"alive\":0}}");
			Assert.True(board.Result.IsExpire);
			Assert.Equal(new[] { AtariTreasure.Gold, AtariTreasure.Gold, AtariTreasure.Gold, AtariTreasure.Gold }, board.Result.Events.Bag);

			RID374Request treasure = new RID374Request();
			// A non-zero status still builds Result from data, and a missing next-events field
			// leaves NextEvents null.
			Answer(treasure, "{\"rid\":374,\"status\":2,\"data\":{\"type\":4,\"rewards\":[[1,100]]}}");
			Assert.Equal(2, treasure.Status);
			Assert.Equal(AtariTreasure.Gold, treasure.Result.Type);
			Assert.Equal("[[1,100]]", treasure.Result.Rewards.ToString());
			Assert.Null(treasure.Result.NextEvents);

			RID90Request ads = new RID90Request(null);
			Answer(ads, "{\"rid\":90,\"status\":0,\"data\":{\"ads\":[{\"id\":8,\"title\":\"Sale\",\"action\":2,\"param\":\"31\",\"alive\":60},"
				+ "{\"id\":9,\"action\":1,\"param\":\"http://127.0.0.1/\",\"alive\":0}],\"alive\":120}}");
			// Alive is read as a float. An ad with alive 0 counts as expired and one with alive 60
			// does not.
			Assert.Equal(120f, ads.Result.Alive);
			Assert.Equal(new[] { 8, 9 }, ads.Result.Ads.ConvertAll(a => a.Id));
			Assert.Equal("Sale", ads.Result.Ads[0].Title);
			Assert.Equal(RID90Result.AdAction.CARDPACK, ads.Result.Ads[0].Action);
			Assert.Equal("31", ads.Result.Ads[0].Param);
			Assert.False(ads.Result.Ads[0].IsExpire);
			Assert.True(ads.Result.Ads[1].IsExpire);
		}
	}
}
