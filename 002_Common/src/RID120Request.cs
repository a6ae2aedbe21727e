/*
 * Request whose Rid is 120. It carries two player id strings, "host" and "sacrifice", and an
 * integer "prevent". The debug reply holds only a random status from RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using Engine.Utility;

public class RID120Request : BaseRequest
{
	public RID120Request(string hostPlayerId, string sacrificePlayerId, int prevent)
	{
		HostPlayerId = hostPlayerId;
		SacrificePlayerId = sacrificePlayerId;
		Prevent = prevent;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 120; }
	}

	[JsonName("host")]
	public string HostPlayerId
	{
		get;
		set;
	}

	[JsonName("sacrifice")]
	public string SacrificePlayerId
	{
		get;
		set;
	}

    [JsonName("prevent")]
    public int Prevent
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
