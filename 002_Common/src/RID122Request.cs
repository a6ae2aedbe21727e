/*
 * Request whose Rid is 122. It carries a host player id and an item Json value.
 */
using Engine.Net;
using Engine.Utility;

public class RID122Request : BaseRequest
{
	public RID122Request(string hostPlayerId, Json item)
	{
		HostPlayerId = hostPlayerId;
		Item = item;
	}

	/// <summary>
	/// The statuses of request 122's reply.
	/// </summary>
	public static class RID122_STATUS
	{
		public const int Success = 0;
		public const int InputError = 11;
		public const int NoCard = 12;
		public const int ItemNotEnough = 13;
		public const int MaxEnhance = 14;
		public const int FertilizerCantGrant = 15;
		public const int GrantError = 16;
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
