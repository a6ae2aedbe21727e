/*
 * Request with no payload fields whose Rid is 321. Its debug reply has status 0 and a fixed
 * "ability" string.
 */
using Engine.Net;
using Engine.Utility;
public class RID321Request : BaseRequest
{
    public RID321Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 321; }
    }

    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = 0;
        ret["ability"] = "26056";
        return ret;
    }
}
