/*
 * Builds request 81, which has no fields or value of its own.
 */
using Engine.Net;

public class RID81Request : BaseRequest
{
    public RID81Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 81; }
    }
}
