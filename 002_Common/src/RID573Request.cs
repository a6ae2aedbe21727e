/*
 * Request 573 has no payload fields. GetDebugData builds a Json with a random status and a data
 * object whose only entry is rid 573.
 */
using Engine.Net;

using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 聊天-刪除黑名單
/// </summary>
public class RID573Request : BaseRequest
{
    public RID573Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 573;
        }
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = RandomEx.GetInt(0, 10);
        data["data"] = (Json)new Dictionary<string, object>
        {
            {"rid", this.Rid}
        };

        return data;
    }
}
