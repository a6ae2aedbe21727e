/*
 * Request whose Rid is 11. It stores a hash string as SingleValue, and GetDebugData returns null.
 */
using Engine.Net;
using Engine.Utility;

public class RID11Request : BaseRequest
{
    public RID11Request(string hash)
    {
        SingleValue = hash;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 11; }
    }

    public override Json GetDebugData()
    {
       return null;
    }
}
