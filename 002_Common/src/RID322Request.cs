/*
 * Request whose Rid is 322. It carries an integer "type" in a public field, and its debug reply
 * has status 0 with "num" set to 10.
 */
using Engine.Net;
using Engine.Utility;

public class RID322Request : BaseRequest
{
    public RID322Request(int type)
    {
        Type = type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 322; }
    }

    [JsonName("type")]
    public int Type;

    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = 0;
        ret["num"] = 10;
        return ret;
    }
}
