/*
 * Builds request 73 with a game id string as its single value.
 */
using Engine.Net;
using Engine.Utility;

public class RID73Request : BaseRequest
{
    public RID73Request(string gameId)
    {
        this.SingleValue = (Json)gameId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 73; }
    }
}
