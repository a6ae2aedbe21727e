/*
 * Request with no payload fields and no debug override; its Rid is 145.
 */
using Engine.Net;

public class RID145Request : BaseRequest
{
    public RID145Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 145; }
    }
}
