/*
 * Builds request 70, sending a single value of 1 only when team data is wanted; otherwise no value
 * is set.
 */
using Engine.Net;
using Engine.Utility;

public class RID70Request : BaseRequest
{
    public RID70Request(bool needTeamsData)
    {
        if (needTeamsData)
        {
            this.SingleValue = (Json)1;
        }
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 70; }
    }
}
