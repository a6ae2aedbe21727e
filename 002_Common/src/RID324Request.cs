/*
 * Request whose Rid is 324. It carries one string in the public field A_Id under "a_id".
 */
using Engine.Net;
using Engine.Utility;

public class RID324Request : BaseRequest
{
	public RID324Request(string a_id)
	{
		A_Id = a_id;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 324; }
	}

	[JsonName("a_id")]
	public string A_Id;

	/// <summary>
	/// The debug reply has a random status from RandomEx.GetInt(0, 10) and echoes Rid.
	/// </summary>
	public override Json GetDebugData()
	{
		Json ret = new Json();
		ret["status"] = RandomEx.GetInt(0, 10);
		ret["data"] = new System.Collections.Generic.Dictionary<string, object>
        {
            {"rid", Rid}
        };
		return ret;
	}
}
