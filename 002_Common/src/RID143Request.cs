/*
 * Request with no payload fields and no debug override; its Rid is 143.
 */
using Engine.Net;

public class RID143Request : BaseRequest
{
    public RID143Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 143; }
    }
}
