/*
 * Request 53 has no fields. Its GetDebugData returns an empty Json with no status set.
 */
using Engine.Net;
using Engine.Utility;



public class RID53Request : BaseRequest
{
    public RID53Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 53;
        }
    }

    public override Json GetDebugData()
    {
        var json = new Json();
        return json;
    }
}
