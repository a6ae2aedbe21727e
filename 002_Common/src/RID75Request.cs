/*
 * Builds request 75, which the season reward page sends with no payload.
 */
using Engine.Net;

public class RID75Request : BaseRequest
{
    public RID75Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 75; }
    }
}
