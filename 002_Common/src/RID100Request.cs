/*
 * Request whose Rid is 100. It sends an integer list, converted to Json by Json.Parse, under the
 * name "list". The debug reply holds only a random status from RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using System.Collections.Generic;
using Engine.Utility;

public class RID100Request : BaseRequest
{
    public RID100Request(IList<int> list)
    {
        List = Json.Parse(list);
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 100; }
    }

    [JsonName("list")]
    public Json List
    {
        get;
        set;
    }

    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = RandomEx.GetInt(0, 10);
        return ret;
    }
}
