/*
 * Request with no payload fields and no debug override; its Rid is 144.
 */
using Engine.Net;

public class RID144Request : BaseRequest
{
    public RID144Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 144; }
    }
}
