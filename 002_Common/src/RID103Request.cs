/*
 * Request with no fields and no debug override; its Rid is 103.
 */
using Engine.Net;
using Engine.Utility;

public class RID103Request : BaseRequest
{
    public RID103Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 103; }
    }
}
