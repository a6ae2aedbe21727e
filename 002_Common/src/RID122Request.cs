using Engine.Net;
using Engine.Utility;

public class RID122Request : BaseRequest
{
	/// <summary>
	/// Request 122 sends a host player id and an item Json under "host" and "item".
	/// </summary>
	public RID122Request(string hostPlayerId, Json item)
	{
		HostPlayerId = hostPlayerId;
		Item = item;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 122; }
	}

	[JsonName("host")]
	public string HostPlayerId
	{
		get;
		set;
	}

	[JsonName("item")]
	public Json Item
	{
		get;
		set;
	}

	public override Json GetDebugData()
	{
		Json ret = new Json();
		ret["status"] = RandomEx.GetInt(0, 10);
		return ret;
	}
}
