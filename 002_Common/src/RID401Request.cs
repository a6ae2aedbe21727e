/*
 * Request with no payload fields whose Rid is 401. GetDebugData returns a random status from
 * RandomEx.GetInt(0, 10) and a data object holding this Rid under "rid".
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID401Request : BaseRequest
{
    public RID401Request()
    {    
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 401; }
    }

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
