/*
 * Request whose Rid is 404. It carries a name string under the short name "n".
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID404Request : BaseRequest
{
    public RID404Request(string name)
    {
        this.Name = name;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 404; }
    }

    [JsonName("n")]
    public string Name
    {
        get;
        set;
    }

    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and a data object echoing
    /// Rid under "rid".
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
