/*
 * Request whose Rid is 140, for a paged range given by start and length.
 */
using Engine.Net;
using Engine.Utility;

public class RID140Request : BaseRequest
{
	public RID140Request(bool today, int start, int length)
	{
		// true maps to type 1 and false maps to type 2.
		Type = today ? 1 : 2;
		Start = start;
		Length = length;
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 140; }
	}

	[JsonName("type")]
	public int Type
	{
		get;
		set;
	}

	[JsonName("start")]
	public int Start
	{
		get;
		set;
	}

	[JsonName("length")]
	public int Length
	{
		get;
		set;
	}
}
