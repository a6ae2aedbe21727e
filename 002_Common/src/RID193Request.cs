/*
 * Request whose Rid is 193. It carries two integers, "type" and "place", both held in public
 * fields rather than properties.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID193Request : BaseRequest
{
    public RID193Request(int type, int place)
    {
        Type = type;
        Place = place;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 193; }
    }

    [JsonName("type")]
    public int Type;

    [JsonName("place")]
    public int Place;

    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and a data object holding
    /// Rid.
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
