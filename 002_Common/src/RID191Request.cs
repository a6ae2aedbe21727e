/*
 * Request whose Rid is 191. It carries one integer, stored in a public field named "mg" rather
 * than in a property.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID191Request : BaseRequest
{
    public RID191Request(int mgId)
    {
        MgId = mgId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 191; }
    }

    [JsonName("mg")]
    public int MgId;

    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and echoes Rid under "rid".
    /// </summary>
    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = RandomEx.GetInt(0, 10);
        ret["data"] = new Dictionary<string, object>
        {
            {"rid", Rid},
        };
        return ret;
    }
}
