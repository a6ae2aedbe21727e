/*
 * Request whose Rid is 406. It has two forms: one takes an id alone, the other takes a type code
 * with a message string.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID406Request : BaseRequest
{
	/// <summary>
	/// Only ID is set here; Type stays 0 and Message stays null.
	/// </summary>
	public RID406Request(int id)
	{
		ID = id;
	}

	/// <summary>
	/// Only Type and Message are set here; ID stays 0.
	/// </summary>
	public RID406Request(int type,string message)
	{
		Type = type;
		Message = message;
	}
	[JsonIgnore]
	public override int Rid
	{
		get { return 406; }
	}
	
	[JsonName("id")]
	public int ID {
		get;
		set;
	}

	[JsonName("p")]
	public string Message {
		get;
		set;
	}

	[JsonName("t")]
	public int Type {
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
