/*
 * Request whose Rid is 323. It carries a type together with a start and length range.
 */
using Engine.Net;
using Engine.Utility;

public class RID323Request : BaseRequest
{
	public RID323Request(int type, int start, int length)
	{
		Type = type;
		Start = start;
		Length = length;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 323; }
	}

	[JsonName("type")]
	public int Type
	{
		get;
		set;
	}

	[JsonName("start")]
	public int Start
	{
		get;
		set;
	}

	[JsonName("length")]
	public int Length
	{
		get;
		set;
	}

	/// <summary>
	/// Builds a fixed ranking reply: myrank is 10, mydata is a four-string row, and list holds keys
	/// "1" to "5". For key "3", the entry is "3", "0000000000003", the fixed name with "3"
	/// appended, and "1000003".
	/// </summary>
	public override Json GetDebugData()
	{
		Json ret = new Json();
		ret["status"] = 0;
		ret["myrank"] = 10;
		string[] sData = new string[] { "10", "0001000000011", "測試機器人", "100000" };
		ret["mydata"] = sData;

		Json data = new Json();
		for (int i = 0; i < 5; i++)
		{
			string key = (i + 1).ToString();
			string[] d = new string[] { key, "000000000000" + key, "測試機器人" + key, "100000" + key };
			data[key] = d;
		}

		ret["list"] = data;
		return ret;
	}
}
