/*
 * Request whose Rid is 325. Its TargetId field is written under "a_id", the same name
 * RID324Request uses, and GetDebugData returns null.
 */
using Engine.Net;
using Engine.Utility;

public class RID325Request : BaseRequest
{
    public RID325Request(string targetId)
    {
        TargetId = targetId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 325; }
    }

    [JsonName("a_id")]
    public string TargetId;

    public override Json GetDebugData()
    {
        return null;
    }
}
