/*
 * Request whose Rid is 192. It carries two integers, "mg" and "part", both held in public fields
 * rather than properties.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID192Request : BaseRequest
{
    public RID192Request(int mgId, int partIndex)
    {
        MgId = mgId;
        PartIndex = partIndex;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 192; }
    }

    [JsonName("mg")]
    public int MgId;

    [JsonName("part")]
    public int PartIndex;

    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and a data object that
    /// echoes Rid.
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
