/*
 * Request whose Rid is 402. It carries a page number under the short name "p".
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID402Request : BaseRequest
{
    public RID402Request(int page)
    {
        this.Page = page;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 402; }
    }

    [JsonName("p")]
    public int Page
    {
        get;
        set;
    }

    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and a data object echoing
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
