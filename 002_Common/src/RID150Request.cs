/*
 * Request whose Rid is 150. It carries five values: sex, captain, nickname, assistant and logo.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID150Request : BaseRequest
{
	public RID150Request(int sex,int captain,string nickname,int assistant,int logo)
	{
		this.Sex = sex;
		this.Captain = captain;
		this.Nickname = nickname;
		this.Assistant = assistant;
		this.Logo = logo;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 150; }
	}
	
	[JsonName("sex")]
	public int Sex{
		get; 
		set;
	}

	[JsonName("captain")]
	public int Captain{
		get; 
		set;
	}

	[JsonName("nickname")]
	public string Nickname{
		get; 
		set;
	}

	[JsonName("assistant")]
	public int Assistant{
		get; 
		set;
	}

	[JsonName("logo")]
	public int Logo{
		get; 
		set;
	}


	/// <summary>
	/// The debug reply pairs a random status from RandomEx.GetInt(0, 10) with a data object that
	/// holds this request's Rid under "rid", so the source of the canned reply can be identified.
	/// </summary>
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
