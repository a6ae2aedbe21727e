/*
 * Request whose Rid is 152. It sends a TutorialStep value, cast to int, as SingleValue.
 */
using Engine.Net;
using Engine.Utility;
using Guide;
using System.Collections.Generic;

public class RID152Request : BaseRequest
{
	public RID152Request(TutorialStep id)
	{
		int did = (int)id;
		this.SingleValue = did;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 152; }
	}

	/// <summary>
	/// Unlike most replies here, the debug status is fixed at 0; the data object echoes Rid.
	/// </summary>
	public override Json GetDebugData()
	{
		Json ret = new Json();
		ret["status"] = 0;
		ret["data"] = new Dictionary<string, object>
		{
			{"rid", Rid},
		};
		return ret;
	}
}
