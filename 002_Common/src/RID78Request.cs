/*
 * Builds request 78, which has no fields or value of its own.
 */
using Engine.Net;

public class RID78Request : BaseRequest
{
    public RID78Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 78; }
    }
}
