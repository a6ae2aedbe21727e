/*
 * Request with no payload fields and no debug override; its Rid is 142.
 */
using Engine.Net;

public class RID142Request : BaseRequest
{
	public RID142Request()
	{
	}

	[JsonIgnore]
	public override int Rid
	{
		get { return 142; }
	}
}
