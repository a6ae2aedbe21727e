/*
 * Request whose Rid is 12. It stores a hash string as SingleValue, and GetDebugData returns null.
 */
using Engine.Net;
using Engine.Utility;

public class RID12Request : BaseRequest
{
    public RID12Request(string hash)
    {
        SingleValue = hash;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 12; }
    }

    public override Json GetDebugData()
    {
        return null;
    }
}
