/*
 * Request whose Rid is 403. It carries an id and an optional integer written as "new".
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID403Request : BaseRequest
{
	/// <summary>
	/// With this constructor New keeps its int default of 0, so the "new" field is still present
	/// and holds 0.
	/// </summary>
	public RID403Request(int id)
	{
		this.ID = id;
	}

    public RID403Request(int id, int newKey)
    {
        this.ID = id;
        this.New = newKey;
    }

	[JsonIgnore]
	public override int Rid
	{
		get { return 403; }
	}

	[JsonName("id")]
	public int ID
	{
		get;
		set;
	}

    [JsonName("new")]
    public int New
    {
        get;
        set;
    }

	public override Json GetDebugData()
	{
		Json ret = new Json();
		ret["status"] = RandomEx.GetInt(0, 10);
		ret["data"] = new Dictionary<string, object>
		{
			{"rid", Rid},
		};
		return ret;
	}
}
