/*
 * Request whose Rid is 123. It passes the caller's Json value under "fired", and the debug reply
 * holds a random status from RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using Engine.Utility;

public class RID123Request : BaseRequest
{
	public RID123Request(Json fired)
	{
		Fired = fired;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 123; }
	}

	[JsonName("fired")]
	public Json Fired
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
