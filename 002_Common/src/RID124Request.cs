/*
 * Request whose Rid is 124. It carries a host player id string and an integer "retrieve".
 */
using Engine.Net;
using Engine.Utility;

public class RID124Request : BaseRequest
{
	public RID124Request(string hostPlayerId, int retrieve)
	{
		HostPlayerId = hostPlayerId;
		Retrieve = retrieve;
	}

	/// <summary>
	/// The statuses of request 124's reply.
	/// </summary>
	public static class RID124_STATUS
	{
		public const int Success = 0;
		public const int NoResponse = 11;
		public const int NoBounce = 12;
		public const int MoneyNotEnough = 13;
		public const int BounceFailed = 14;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 124; }
	}

	[JsonName("host")]
	public string HostPlayerId
	{
		get;
		set;
	}

	[JsonName("retrieve")]
	public int Retrieve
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
