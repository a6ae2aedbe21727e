using System.Collections.Generic;
using Engine.Utility;
using Xunit;

namespace Game.Tests
{
	public class JsonTests
	{
		private class Packet
		{
			[JsonName("r")]
			public int Rid { get; set; }

			public string Name;

			[JsonIgnore]
			public int Secret { get; set; }

			public List<int> Items = new List<int> { 1, 2 };

			public string Hidden { private get; set; }
		}

		[Fact]
		public void NestedValuesSurviveStringifyThenParse()
		{
			Json json = Json.Parse("{\"a\":{\"b\":[1,2.5,\"x\",true,null]},\"c\":[]}");

			Json again = Json.Parse(Json.Stringify(json, true));

			Assert.Equal("{\"a\":{\"b\":[1,2.5,\"x\",true,null]},\"c\":[]}", again.ToString());
			Assert.Equal(2.5f, again["a"]["b"][1].FloatValue);
			Assert.True(again["c"].IsArray);
			Assert.Contains("\n", Json.Stringify(json, false));
		}

		[Fact]
		public void ParseOfAnObjectHonoursJsonNameAndJsonIgnore()
		{
			Json json = Json.Parse(new Packet { Rid = 57, Name = "n", Secret = 9, Hidden = "h" });

			Assert.Equal(new[] { "r", "Name", "Items" }, json.Keys);
			Assert.Equal(57, json["r"].IntValue);
			Assert.Equal(2, json["Items"][1].IntValue);
		}

		[Fact]
		public void MissingKeysAndIndexesGiveNull()
		{
			Json json = Json.Parse("{\"a\":[1]}");

			Assert.Null(json["b"]);
			Assert.Null(json["a"][3]);
			Assert.False(json.ContainsKey("b"));
		}

		[Fact]
		public void SettingGrowsTheValue()
		{
			Json json = new Json();
			json.IsArray = true;
			json[2] = "c";
			Assert.Equal("[null,null,\"c\"]", json.ToString());

			Json keyed = new Json();
			keyed[7] = "g";
			Assert.Equal("{\"7\":\"g\"}", keyed.ToString());

			Json obj = new Json();
			obj["x"] = 1;
			obj["y"] = 2;
			obj.IsArray = true;
			Assert.Equal("[1,2]", obj.ToString());
		}

		[Fact]
		public void ConversionsReadEachKindOfValue()
		{
			Json json = (Json)new Dictionary<string, object> { { "args", new object[] { 3, "x", true, 1.5f } } };
			json["n"] = "12";
			json["f"] = false;

			Assert.Equal("{\"args\":[3,\"x\",true,1.5],\"n\":\"12\",\"f\":false}", json.ToString());
			Assert.Equal(3, (int)json["args"][0]);
			Assert.Equal("x", (string)json["args"][1]);
			Assert.Equal(12, json["n"].IntValue);
			Assert.Equal(1, json["args"][2].IntValue);
			Assert.Equal("3", json["args"][0].StringValue);
			Assert.False(json["f"].BoolValue);
			Assert.False(Json.Parse("\"false\"").BoolValue);
			Assert.False(Json.Parse("[]").BoolValue);
			Assert.True(Json.Parse("\"a\"").BoolValue);
		}

		[Fact]
		public void ForeachGoesOverTheItems()
		{
			List<int> items = new List<int>();
			foreach (Json item in Json.Parse("[4,5,6]"))
			{
				items.Add(item.IntValue);
			}

			Assert.Equal(new[] { 4, 5, 6 }, items);
		}
	}
}
