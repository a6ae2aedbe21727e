/*
 * Builds request 71, which has no fields or value of its own.
 */
using Engine.Net;

public class RID71Request : BaseRequest
{
    public RID71Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 71; }
    }
}
